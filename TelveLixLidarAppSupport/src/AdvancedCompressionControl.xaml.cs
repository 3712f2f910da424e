/*
 * Shows context help for the advanced compression options, filling the shared help text from
 * resource strings according to which control raised the event.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace TelveLix.LidarAppSupport
{
    /// <summary>
    /// Interaction logic for AdvancedCompressionControl.xaml
    /// </summary>
    public partial class AdvancedCompressionControl : UserControl
    {
        public AdvancedCompressionControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Matches the sender by identity; any other sender leaves the current help text unchanged.
        /// </summary>
        void ShowHelpText(object sender, RoutedEventArgs e)
        {
            if (sender.Equals(txtBlockSize))
            {
                HelpText.Text = Properties.Resources.HelpTextBlockSize;
            }
            else if (sender.Equals(RemoveCustomVLRs))
            {
                HelpText.Text = Properties.Resources.HelpTextOmitLASVLR;
            }
            else if (sender.Equals(SplitGPSTime))
            {
                HelpText.Text = Properties.Resources.HelpTextSplitGPSTime;
            }
            return;
        }
    }
}
