using System.Windows;

namespace gxcommon_wpf
{
    /// <summary>
    /// Tells the user how long the trial lasts; true continues the trial, false asks for a licence.
    /// </summary>
    public partial class TrialModeDialog : Window
    {
        public TrialModeDialog(int daysRemaining)
        {
            InitializeComponent();
            DaysRemainingText.Text = string.Format("This is a trial version. {0} days remain in the trial period.", daysRemaining);
        }

        private void ContinueButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
