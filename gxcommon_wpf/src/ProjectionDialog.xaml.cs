/*
 * Drives a ProjectionViewModel: search text switches it between favourites and text search, a
 * picked file switches it to the image source, and OK closes with a true result only once it
 * yields a validated system.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using Kepler;

namespace gxcommon_wpf
{
    /// <summary>
    /// Lets the user search for and choose a coordinate system; OK needs a defined system.
    /// </summary>
    public partial class ProjectionDialog : Window
    {
        private readonly ProjectionViewModel _viewModel;

        public ProjectionDialog(ProjectionViewModel viewModel)
        {
            InitializeComponent();
            _viewModel = viewModel;
            DataContext = viewModel;
        }

        /// <summary>Empty text lists the favourites; any text searches.</summary>
        private void SearchBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The source is set before the text, so the list refresh that the text setter triggers
            // already sees the new source.
            _viewModel.ProjectionSource = string.IsNullOrEmpty(SearchBox.Text)
                ? ProjectionViewModel.ProjectionSourceEnum.Favorites
                : ProjectionViewModel.ProjectionSourceEnum.TextSearch;
            _viewModel.TextSearch = SearchBox.Text;
        }

        private void FromImage_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog
            {
                CheckFileExists = true,
                Filter = Strings.GetFilePickerFilterString()
            };
            if (dialog.ShowDialog(this) != true)
            {
                return;
            }
            try
            {
                // The source must be FromImage before the path is set, because the path setter
                // reads the image, refreshes the list and selects the image's system; if the image
                // cannot be read, the error is shown and the source stays FromImage.
                _viewModel.ProjectionSource = ProjectionViewModel.ProjectionSourceEnum.FromImage;
                _viewModel.ImagePath = dialog.FileName;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // With no defined system chosen, OK leaves the dialog open.
            if (_viewModel.ValidatedCrs != null)
            {
                DialogResult = true;
            }
        }
    }
}
