/*
 * Code-behind for a job properties tab whose DataContext is expected to be a JobOptionsViewModel;
 * the view-model handlers do nothing when it is anything else. When a bound output format or
 * compression value is pushed to its source, each job drops its cached data source properties and
 * image query, then the main form refreshes and is marked dirty. A format selection change passes
 * the combo's multi-binding expression to the view model for checking. The remaining handlers only
 * open or close three popups.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using GeoEngineCLR;
using Kepler;

namespace gxcommon_wpf
{
  /// <summary>
  /// Interaction logic for JobPropertiesTab.xaml
  /// </summary>
  public partial class JobPropertiesTab : UserControl
  {
    public JobPropertiesTab()
    {
      InitializeComponent();
    }

    private void OutputFormatOrCompression_SourceUpdated(object sender, DataTransferEventArgs e)
    {
      JobOptionsViewModel viewModel = DataContext as JobOptionsViewModel;
      if (viewModel == null) return;
      foreach (MEncodeJob encodeJob in viewModel.Options)
      {
        // Caches are cleared on every job before RefreshProperties, so the refreshed display is
        // rebuilt from the new format or compression and not from stale values.
        encodeJob.DataSource.clearCachedProps();
        encodeJob.EncodeSettings.ResetImageQuery();
      }
      viewModel.MainForm.RefreshProperties();
      viewModel.MainForm.SetDirty(true);
    }

    private void OutputFormat_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      ComboBox combo = sender as ComboBox;
      JobOptionsViewModel viewModel = DataContext as JobOptionsViewModel;
      if (combo == null || viewModel == null)
        return;
      // This is null when SelectedValue is not bound through a MultiBinding, and it is passed on
      // unchanged.
      var dataExpression = BindingOperations.GetMultiBindingExpression(combo, Selector.SelectedValueProperty);
      viewModel.VerifyManipulationsDroppedAndPropagate(dataExpression);
    }

    private void popupHelp_MouseUp(object sender, MouseButtonEventArgs e)
    {
      popupHelp.Focus();
      popupHelp.IsOpen = true;
    }

    private void PopupHelpClose_Click(object sender, RoutedEventArgs e)
    {
      popupHelp.IsOpen = false;
    }

    private void RasterTileExtentsPopupClose_Click(object sender, RoutedEventArgs e)
    {
      RasterTileExtentsPopup.IsOpen = false;
    }

    private void RasterTileExtentsButton_OnClick(object sender, RoutedEventArgs e)
    {
      RasterTileExtentsPopup.Focus();
      RasterTileExtentsPopup.IsOpen = true;
    }

    private void LidarTileExtentsPopupClose_Click(object sender, RoutedEventArgs e)
    {
      LidarTileExtentsPopup.IsOpen = false;
    }

    private void LidarTileExtentsButton_OnClick(object sender, RoutedEventArgs e)
    {
      LidarTileExtentsPopup.Focus();
      LidarTileExtentsPopup.IsOpen = true;
    }
  }
}
