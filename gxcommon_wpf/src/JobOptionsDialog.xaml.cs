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

        /// <summary>The encode options of the same jobs, in the main form's dialog.</summary>
        private void AdvancedButton_Click(object sender, RoutedEventArgs e)
        {
            var model = (JobOptionsViewModel)DataContext;
            if (model.MainForm.ShowEncodeOptionsDialog(model.Options, StartTab.ADVANCED_OPTIONS_TAB))
                model.Options = model.Options;
        }

        private void PerBandButton_Click(object sender, RoutedEventArgs e)
        {
            var model = (JobOptionsViewModel)DataContext;
            if (model.MainForm.ShowPerBandCompressionDialog(model.Options))
                model.Options = model.Options;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
