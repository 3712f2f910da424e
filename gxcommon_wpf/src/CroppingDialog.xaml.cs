using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Microsoft.Win32;
using Kepler;

namespace gxcommon_wpf
{
    /// <summary>
    /// Cropping of one job or tile: the crop settings beside a preview of the image, which loads
    /// after the dialog opens; OK stores the chosen cropping on the view model's data source.
    /// </summary>
    public partial class CroppingDialog : Window, IPreviewLoadingInterface
    {
        private readonly CroppingDialogViewModel _viewModel;

        public CroppingDialog(CroppingDialogViewModel viewModel)
        {
            InitializeComponent();
            _viewModel = viewModel;
            DataContext = viewModel;
            viewModel.PromptToCancelView = this;
            ViewerControl.Viewer = viewModel.Previewer;

            // Raster edges can be shown in pixels, so they go through the model's converters
            // (null for lidar).
            BindCropValue(TopBox, "Top", viewModel.GeoVerticalToPixelConverter);
            BindCropValue(BottomBox, "Bottom", viewModel.GeoVerticalToPixelConverter);
            BindCropValue(LeftBox, "Left", viewModel.GeoHorizontalToPixelConverter);
            BindCropValue(RightBox, "Right", viewModel.GeoHorizontalToPixelConverter);
            BindCropValue(CenterXBox, "CenterX", viewModel.GeoHorizontalToPixelConverter);
            BindCropValue(CenterYBox, "CenterY", viewModel.GeoVerticalToPixelConverter);

            Loaded += async (s, e) => await viewModel.LoadPreview();
        }

        private static void BindCropValue(TextBox box, string name, IValueConverter converter)
        {
            box.SetBinding(TextBox.TextProperty, new Binding("RectangleCroppingParams." + name)
            {
                Converter = converter,
                ValidatesOnDataErrors = true
            });
        }

        public bool ShouldCancelLoading()
        {
            return MessageBox.Show(this, "Stop loading the preview?", Strings.GetString("MSGBOX_TITLE"),
                MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
        }

        public void PreviewComplete()
        {
            OverlayHost.Content = _viewModel.CropOverlay;
        }

        private void BrowseShapeFile_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog
            {
                CheckFileExists = true,
                Filter = "Vector files (*.shp;*.kml)|*.shp;*.kml"
            };
            if (dialog.ShowDialog(this) == true)
            {
                _viewModel.ShapeFilePath = dialog.FileName;
            }
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.SaveCommand.Execute(null);
            DialogResult = true;
        }
    }
}
