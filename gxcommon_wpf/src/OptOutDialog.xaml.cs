/*
 * Shows a dialog that asks whether to share anonymous app usage. The choice is kept in a bindable
 * nullable bool that defaults to false, and the dialog sets itself as its own DataContext so the
 * XAML binds straight to that property. OK and Cancel set DialogResult and close the dialog.
 */
using System.Windows;
using System.Diagnostics;
using System.Windows.Navigation;

namespace gxcommon_wpf
{
    /// <summary>
    /// Interaction logic for OptOutDialog.xaml
    /// </summary>
    public partial class OptOutDialog 
    {
        public static readonly DependencyProperty DoShareAnonymousAppUsageProperty = DependencyProperty.Register(
            nameof(DoShareAnonymousAppUsage), typeof(bool?), typeof(OptOutDialog), new PropertyMetadata(false));

        public OptOutDialog()
        {
            InitializeComponent();
            this.DataContext = this;
        }

        public bool? DoShareAnonymousAppUsage
        {
            get => (bool?)GetValue(DoShareAnonymousAppUsageProperty);
            set => SetValue(DoShareAnonymousAppUsageProperty, value);
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Opens the link's absolute URI as a new process. Marking the event handled stops the
            // Hyperlink from navigating itself.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }
    }
}
