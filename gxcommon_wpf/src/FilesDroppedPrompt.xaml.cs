using System.Windows;

namespace gxcommon_wpf
{
    /// <summary>
    /// Asks whether dropped files become one mosaic or one job each.
    /// </summary>
    public partial class FilesDroppedPrompt : Window
    {
        public FilesDroppedPrompt(FileDroppedViewModel viewModel)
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
