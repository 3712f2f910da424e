using System.Windows;

namespace gxcommon_wpf
{
    /// <summary>
    /// Reprojection of the selected jobs; the view model edits copies of them and Apply keeps
    /// the edits.
    /// </summary>
    public partial class ReprojectionDialog : Window
    {
        public ReprojectionDialog(ReprojectionDialogViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }

        private void ApplyButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
