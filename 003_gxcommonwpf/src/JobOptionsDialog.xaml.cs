using System.Windows;

namespace gxcommon_wpf
{
    /// <summary>
    /// Job options of the selected raster jobs; the page edits the view model's jobs and OK keeps
    /// the edits.
    /// </summary>
    public partial class JobOptionsDialog : Window
    {
        public JobOptionsDialog(JobOptionsViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
