/*
 * Window for a mosaic's tiles, bound to an AddMosaicDialogViewModel. The dialog buttons set
 * DialogResult, and files dropped on the window go to the view model's AddFiles. Choosing a CRS
 * while a grid row is selected asks the view model to switch its source CRS.
 */
using GeoEngineCLR;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using MCRS = GeoEngineCLR.CoordinateReferenceSystem;

namespace gxcommon_wpf
{
    public partial class TileManager : Window
    {
        public TileManager(AddMosaicDialogViewModel viewmodel)
        {
            this.DataContext = viewmodel;
            this.InitializeComponent();
        }
        private void ButtonBase_Click(object sender, RoutedEventArgs e)
        {
            // The Cancel button is told apart by IsCancel; the view model is told to cancel before
            // the dialog closes with false.
            if (((Button)sender).IsCancel)
            {
                (DataContext as AddMosaicDialogViewModel)?.Cancel();
                DialogResult = false;
            }
            else
            {
                DialogResult = true;
            }
        }

        private void OnDragOver(object sender, DragEventArgs e)
        {
            // Detect files being dropped into this window for addition to mosaic
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // A Copy effect shows that the window takes file drops; other data keeps the
                // default effect.
                e.Effects = DragDropEffects.Copy;
                e.Handled = true;
            }
        }

        private async void OnDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                var droppedFiles = e.Data.GetData(DataFormats.FileDrop) as string[];
                await ((AddMosaicDialogViewModel)DataContext).AddFiles(droppedFiles);
            }
            else
            {
                // Other drops commit pending grid edits, first the cell and then the row, before
                // the grid is refreshed.
                tileGrid.CommitEdit();
                tileGrid.CommitEdit();
                tileGrid.Items.Refresh();
            }
        }

        private void SearchCRSComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (tileGrid.SelectedItem!=null)
            {
                MCRS fromCrs = MCRS.Empty;
                // On the first selection nothing is removed, so the row's current SourceCRS is the
                // old system instead.
                if (e.RemovedItems?.Count == 1)
                {
                    fromCrs = ProjectionViewModel.ConvertToCrs(e.RemovedItems[0]);
                } else
                {
                    fromCrs = (tileGrid.SelectedItem as MDataSource)?.SourceCRS; 
                }
                MCRS toCrs = MCRS.Empty;
                if (e.AddedItems?.Count == 1)
                {
                    toCrs = ProjectionViewModel.ConvertToCrs(e.AddedItems[0]);
                }
                // A change is asked for only when the new CRS is not empty; fromCrs may still be
                // empty.
                if (!MCRS.IsNullOrEmpty(toCrs))
                {
                    (DataContext as AddMosaicDialogViewModel)?.ChangeSourceCRS(fromCrs, toCrs);
                }
            }

        }
    }
}
