/*
 * Drives the color-balance dialog for a list of encode jobs. Handlers for the match method, band
 * mode, source tile, source file and source job write the choice into every job's EncodeSettings
 * or into change-tracking fields, then call UpdateAutoCorrections, which shows the group for the
 * chosen method and decides whether Apply Corrections is enabled. Tile selection in the list view
 * feeds the overlay, the histogram controls and the same enable logic. m_bIgnoreChange lets code
 * change controls without their handlers running. Viewer callbacks can arrive off the UI thread
 * and are re-posted with BeginInvoke. On close, the viewer image is cleared and image stages are
 * cleaned up before the window position is saved.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using GeoEngineCLR;

namespace Kepler {
  public partial class ColorBalanceDlg : Form {
    #region Members

    /// <summary>
    /// Jobs whose EncodeSettings receive the match method, per-band flag and source tile chosen
    /// here; tile lists are built only when it holds exactly one job.
    /// </summary>
    private List<MEncodeJob> m_jobs;
    /// <summary>
    /// While true, the checkbox and combo handlers that test it return without acting;
    /// SetLiveUpdate raises it around a programmatic change.
    /// </summary>
    private bool m_bIgnoreChange;
    private bool m_bDirty;
    private bool m_bHistogramsDirty;
    /// <summary>
    /// Sticky flag: once a different source file is entered it stays true, because each update ORs
    /// with the old value.
    /// </summary>
    private bool m_bSourceFileChanged;
    private string m_stLastSourceFile;
    /// <summary>
    /// Sticky like m_bSourceFileChanged, but driven by the selected job's display name.
    /// </summary>
    private bool m_bSourceJobChanged;
    private string m_stLastSourceJob;
    private bool m_bSaveMultiSRSMosaic;
    private TelveLix.MultiImagePreviewPanel m_viewer;
    private MPreviewerImageStageManager m_previewImage;
    private unsafe TelveLix.LTIImageStage* m_pImage;
    private CropDisplayProps m_pColorBalanceColors;
    private DisplayProps m_pSourceDisplayProps;
    private int m_iSourceTileForMatching;
    private HistogramControl m_histogramDisplay;
    private HistogramChangedHandler m_histogramChange;
    private BrightnessControl m_brightness;
    private BrightnessChangedHandler m_brightnessChange;
    private BrightnessControl m_contrast;
    private BrightnessChangedHandler m_contrastChange;
    private TelveLix.ViewerOverlayMouseUpDelegate m_pViewerMouseUp;
    private TelveLix.ViewerOverlayMouseMoveDelegate m_pViewerMouseMove;
    private TelveLix.ViewerOverlayMouseEnterDelegate m_pViewerMouseEnter;
    private TelveLix.ViewerOverlayMouseLeaveDelegate m_pViewerMouseLeave;
    private TelveLix.ViewerOverlayDecodeDelegate m_pViewerDecode;
    private TelveLix.ViewerOverlaySetSceneDelegate m_pViewerSetScene;
    private ManagedColorBalanceDelegate m_pColorBalanceProgress;
    private global::LTIDataType m_eiDataType;
    private global::LTIColorSpace m_eiColorSpace;
    private sbyte m_baseBrightness;
    private sbyte m_baseContrast;
    private bool m_bAdditiveBC;
    private unsafe void* m_pTileIDMap;

    #endregion

    #region Public methods

    /// <summary>
    /// Adds only settings that pass isValidSource; items are appended without clearing, so a second
    /// call adds them again. DisplayMember makes the list show each item's stDisplayName.
    /// </summary>
    public void SetJobsToMatch(List<EncodeSettings> toMatch) {
      ListSourceJobs.DisplayMember = "stDisplayName";

      for (int i = 0; i < toMatch.Count; ++i) {
        EncodeSettings settings = toMatch[i];
        if (isValidSource(settings)) {
          ListSourceJobs.Items.Add(settings);
        }
      }
    }

    #endregion

    #region Events

    /// <summary>
    /// The window position is restored before the controls are initialized.
    /// </summary>
    private void ColorBalanceDlg_Load(object sender, EventArgs e) {
      SetWindowPosition();
      InitializeControls();

      // Hides the debug button.
      BtnDebug.Visible = false;
    }

    private void BtnCancel_Click(object sender, EventArgs e) {
      DialogResult = DialogResult.Cancel;
      Close();
    }

    private void BtnDebug_Click(object sender, EventArgs e) {
    }

    /// <summary>
    /// Reads SelectedItems[0], so it relies on exactly one tile being selected, which is the only
    /// case in which UpdateSelectSourceTileButton enables this button. The label text, not the
    /// index, is what gets stored in every job's stHistogramMatchTile; if the tag is null the
    /// previous label text is written again.
    /// </summary>
    private void BtnSetSelectedTile_Click(object sender, EventArgs e) {
      ColorBalanceObject selectedItem = (ColorBalanceObject)ListViewTiles.SelectedItems[0].Tag;
      if (selectedItem != null) {
        m_iSourceTileForMatching = ListViewTiles.SelectedIndices[0];
        LabelSourceTileName.Text = selectedItem.ToString();
      }

      m_bDirty = true;

      foreach (var job in m_jobs) {
        ((EncodeSettings)(job.EncodeSettings)).stHistogramMatchTile = LabelSourceTileName.Text;
      }

      UpdateAutoCorrections();
    }

    /// <summary>
    /// Checking the box clears the tile selection, which GetSelectedColorBalanceProps treats as
    /// "all tiles". If the tile-select tool was active, the viewer is switched to pan, since that
    /// tool is disabled here.
    /// </summary>
    private void ChkEntireImage_CheckedChanged(object sender, EventArgs e) {
      bool bOn = true;

      if (!m_bIgnoreChange) {
        ClearOverlay(true);

        if (ChkEntireImage.Checked == bOn) {
          ListViewTiles.Enabled = false;
          ListViewTiles.SelectedItems.Clear();
          SparkleTileSelectButton.Enabled = false;
          GroupTileSelectOptions.Enabled = false;

          if (SparkleTileSelectButton.Checked == bOn) {
            SparkleTileSelectButton.Checked = false;
            SparklePanButton.Checked = true;
            m_viewer.onPanMsg();
          }
        } else {
          ListViewTiles.Enabled = true;
          SparkleTileSelectButton.Enabled = true;
          GroupTileSelectOptions.Enabled = true;
        }

        UpdateHistogramControls();
        UpdateAutoCorrections();
      }
    }

    private void ChkLiveUpdate_CheckedChanged(object sender, EventArgs e) {
      if (!m_bIgnoreChange) {
        UpdateLiveUpdate();
      }
    }

    private void ChkShowTileOutlines_CheckedChanged(object sender, EventArgs e) {
      bool bShow = ChkShowTileOutlines.Checked;

      if (m_viewer != null) {
        m_viewer.SetMosaicTileShowSelection(bShow);
        m_viewer.UpdateViewer();
      }
    }

    private void ComboHistogramSelect_SelectionChangeCommitted(object sender, EventArgs e) {
      if (!m_bIgnoreChange) {
        UpdateHistogramControls();
      }
    }

    /// <summary>
    /// Every job receives the same method, so the jobs stay consistent with the combo.
    /// </summary>
    private void ComboMatchingMethod_SelectionChangeCommitted(object sender, EventArgs e) {
      m_bDirty = true;

      HistogramMatchENUM eiMatchMethod = GetSelectedMatchMethod();
      foreach (var job in m_jobs) {
        ((EncodeSettings)(job.EncodeSettings)).eiHistogramMatchMethod = eiMatchMethod;
      }

      UpdateAutoCorrections();
    }

    private void ComboMatchingBands_SelectionChangeCommitted(object sender, EventArgs e) {
      m_bDirty = true;

      bool bPerBand = GetSelectedMatchPerBand();
      foreach (var job in m_jobs) {
        ((EncodeSettings)(job.EncodeSettings)).bHistogramMatchPerBand = bPerBand;
      }

      UpdateAutoCorrections();
    }

    /// <summary>
    /// Marks the dialog dirty even when the text is unchanged. Example: last "a.tif", flag false;
    /// leaving with "a.tif" keeps the flag false, but leaving with "b.tif" sets it true, and it
    /// stays true even if "a.tif" is typed back.
    /// </summary>
    private void EditSourceFile_Leave(object sender, EventArgs e) {
      m_bDirty = true;
      bool changed = (EditSourceFile.Text.CompareTo(m_stLastSourceFile) != 0 || m_bSourceFileChanged);
      m_bSourceFileChanged = changed;
      m_stLastSourceFile = EditSourceFile.Text;

      UpdateAutoCorrections();
    }

    /// <summary>
    /// Fits the name column into the remaining width. Example: list width 305 and tile column 40
    /// give 305 - 40 - 4 = 261.
    /// </summary>
    private void ListViewTiles_SizeChanged(object sender, EventArgs e) {
      if (ListViewTiles.Columns.Count > 1) {
        int iHeaderWidth = ListViewTiles.Columns[0].Width;
        int iListWidth = ListViewTiles.Width;

        ListViewTiles.Columns[1].Width = iListWidth - iHeaderWidth - 4;
      }
    }

    private void ListViewTiles_MouseUp(object sender, MouseEventArgs e) {
      CreateOverlayOfSelectedTiles(true);
      UpdateHistogramControls();
      UpdateAutoCorrections();
    }

    /// <summary>
    /// Only navigation keys refresh the overlay and controls, since other keys do not change the
    /// selection.
    /// </summary>
    private void ListViewTiles_KeyUp(object sender, KeyEventArgs e) {
      bool bUp = true;
      if (e != null && Module1.IsNavigationKey(e) == bUp) {
        CreateOverlayOfSelectedTiles(true);
        UpdateHistogramControls();
        UpdateAutoCorrections();
      }
    }

    /// <summary>
    /// Keeps the viewer the same size as its host panel.
    /// </summary>
    private void PanelViewer_SizeChanged(object sender, EventArgs e) {
      var pSize = PanelViewer.Size;
      m_viewer.Size = pSize;
    }

    /// <summary>
    /// The viewer drops its image before the image stages are cleaned up.
    /// </summary>
    private void ColorBalanceDlg_FormClosing(object sender, FormClosingEventArgs e) {
      if (m_viewer != null) {
        m_viewer.SetNullImage(false);
      }

      CleanUpImageStages();
      SaveWindowPosition();
    }

    /// <summary>
    /// MarshalAs U1 makes the bool cross to native callers as a single byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool GetHistogramsDirty() {
      return m_bHistogramsDirty;
    }

    #endregion

    #region Properties

    public List<MEncodeJob> Jobs {
      get { return m_jobs; }
    }

    #endregion

    #region private methods

    #region Callbacks

    /// <summary>
    /// Both callbacks share one routine; the two flags say which setting moved.
    /// </summary>
    private void OnBrightnessChanged(int iDelta) {
      OnBrightnessContrastChanged(true, false, iDelta);
    }

    private void OnContrastChanged(int iDelta) {
      OnBrightnessContrastChanged(false, true, iDelta);
    }

    private void OnViewerMouseEnter() {
    }

    /// <summary>
    /// Leaving the viewer clears the coordinate readout and any tile highlight.
    /// </summary>
    private void OnViewerMouseLeave() {
      ClearPreviewCoords();

      if (m_viewer != null) {
        m_viewer.RemoveMosaicHighlightTile();
        m_viewer.UpdateViewer();
      }
    }

    /// <summary>
    /// When called from another thread, the same method is queued on the UI thread with BeginInvoke
    /// and returns at once; the queued call then takes the else branch to update status text and
    /// cursor.
    /// </summary>
    private void OnViewerDecode([MarshalAs(UnmanagedType.U1)] bool bDecoding) {
      bool bOn = true;
      if (InvokeRequired == bOn) {
        OnViewerDecodeCallback pCallback = new OnViewerDecodeCallback(OnViewerDecode);
        object[] pArgs = { bDecoding };
        BeginInvoke(pCallback, pArgs);
      } else {
        if (bDecoding) {
          SetStatusMessage(Strings.GetString("SB_GENERATE_PREVIEW"));
          Cursor = Cursors.AppStarting;
        } else {
          SetStatusMessage(" ");
          Cursor = Cursors.Arrow;
        }
      }
    }

    /// <summary>
    /// Same thread hand-off as OnViewerDecode; only the UI thread redraws the scale label.
    /// </summary>
    private void OnViewerSetScene(double dMag) {
      bool bOn = true;
      if (InvokeRequired == bOn) {
        OnViewerSetSceneCallback pCallback = new OnViewerSetSceneCallback(OnViewerSetScene);
        object[] pArgs = { dMag };
        BeginInvoke(pCallback, pArgs);
      } else {
        DisplayScale();
      }
    }

    private void DisplayScale() {
      CroppingDlgCommon.DisplayScale(m_viewer, StaticPreviewScale);
    }

    private void ClearPreviewCoords() {
      StaticPreviewXCoord.Text = "";
      StaticPreviewYCoord.Text = "";
    }

    /// <summary>
    /// fPercent is a fraction; 0.376 becomes 37 because the cast truncates.
    /// </summary>
    private void OnColorBalanceProgress(float fPercent) {
      SetStatusMessage(string.Format(Strings.GetString("SB_GENERATING_IMAGE_STATISTICS"), (int)(fPercent * 100.0)));
    }

    private void OnNonUniformProgress(float fPercent) {
      SetStatusMessage(string.Format(Strings.GetString("SB_GENERATING_NONUNIFORM_CORRECTION"), (int)(fPercent * 100.0)));
    }

    #endregion

    #region UI Updating

    private void UpdateBandSelector() {
    }

    /// <summary>
    /// Method rules: NONE disables the band combo and Apply; EACHOTHER and AREA enable Apply unless
    /// exactly one tile is selected (none selected means all tiles); TOTILE needs a source tile
    /// name; TOFILE needs a non-empty file name that has changed; JOB needs a selected job that has
    /// changed. Any other value leaves Apply disabled and only the band combo enabled.
    /// </summary>
    private void UpdateAutoCorrections() {
      bool bEnabled = false;
      bool bMatchToTile = false;
      bool bMatchToFile = false;
      bool bMatchToJob = false;
      bool bCmbMatchBands = true;
      switch (GetSelectedMatchMethod()) {
        case HistogramMatchENUM.NONE:
          bCmbMatchBands = false;
          break;
        case HistogramMatchENUM.HISTOGRAMMATCH_EACHOTHER:
          if (ListViewTiles.SelectedItems.Count != 1) {
            bEnabled = true;
          }
          break;
        case HistogramMatchENUM.HISTOGRAMMATCH_TOTILE:
          bMatchToTile = true;
          if (LabelSourceTileName.Text.Length > 0) {        // Source tile is already selected
            bEnabled = true;
          }
          UpdateSelectSourceTileButton();
          break;
        case HistogramMatchENUM.HISTOGRAMMATCH_TOFILE:
          bMatchToFile = true;
          if (EditSourceFile.Text.Length > 0 && m_bSourceFileChanged) {       // File changed
            bEnabled = true;
          }
          break;
        case HistogramMatchENUM.HISTOGRAM_MATCH_JOB:
          bMatchToJob = true;
          if (ListSourceJobs.SelectedIndex > -1 && m_bSourceJobChanged) {    // Job changed
            bEnabled = true;
          }
          break;
        case HistogramMatchENUM.HISTOGRAM_MATCH_AREA:
          if (ListViewTiles.SelectedItems.Count != 1) {
            bEnabled = true;
          }
          break;
      }

      GroupMatchToTile.Visible = bMatchToTile;
      GroupMatchToFile.Visible = bMatchToFile;
      GroupMatchToJob.Visible = bMatchToJob;

      BtnAutoCorrect.Enabled = bEnabled;
      ComboMatchingBands.Enabled = bCmbMatchBands;
    }

    /// <summary>
    /// Choosing a source tile needs the to-tile method and exactly one selected tile, matching the
    /// indexing in BtnSetSelectedTile_Click.
    /// </summary>
    private void UpdateSelectSourceTileButton() {
      if (GetSelectedMatchMethod() == HistogramMatchENUM.HISTOGRAMMATCH_TOTILE &&
              ListViewTiles.SelectedItems.Count == 1) {
        BtnSetSelectedTile.Enabled = true;
      } else {
        BtnSetSelectedTile.Enabled = false;
      }
    }

    #endregion

    #region Update ColorBalanceHistograms

    private unsafe void SetNullHistogram(HistogramControl pControl) {
      if (pControl != null) {
        pControl.SetGraphingHistogram(null);
      }
    }

    #endregion

    #region Global Display Properties

    /// <summary>
    /// Returns HISTOGRAM_BAND_NONE when the combo is missing or has no selection.
    /// </summary>
    private HistogramSelectENUM GetSelectedHistogram() {
      var pCombo = ComboHistogramSelect;
      if (pCombo != null && pCombo.SelectedIndex != -1) {
        return ((ColorBalanceHistogramSelectObject)ComboHistogramSelect.SelectedItem).eiBand;
      }
      return HistogramSelectENUM.HISTOGRAM_BAND_NONE;
    }

    /// <summary>
    /// With no tiles selected, every tile is returned. The list is empty whenever there is not
    /// exactly one job.
    /// </summary>
    private List<ColorBalanceObject> GetSelectedColorBalanceProps() {
      List<ColorBalanceObject> pProps = new List<ColorBalanceObject>();

      if (m_jobs.Count == 1) {
        bool bAll = (ListViewTiles.SelectedItems.Count == 0);

        foreach (ListViewItem pItem in ListViewTiles.Items) {
          if ((pItem.Selected) || (bAll)) {
            pProps.Add((ColorBalanceObject)pItem.Tag);
          }
        }
      }

      return pProps;
    }

    private List<ColorBalanceObject> GetAllColorBalanceProps() {
      List<ColorBalanceObject> pProps = new List<ColorBalanceObject>();

      if (m_jobs.Count == 1) {
        foreach (ListViewItem pItem in ListViewTiles.Items) {
          pProps.Add((ColorBalanceObject)pItem.Tag);
        }
      }

      return pProps;
    }

    #endregion

    #region Status Bar

    /// <summary>
    /// An empty or null message falls back to the generic localized fatal-error text.
    /// </summary>
    private void ShowFatalErrorMessage(string stMsg) {
      string stBuf;
      if (stMsg != null && stMsg.Length > 0) {
        stBuf = string.Format("Fatal Error: {0}", stMsg);
      } else {
        stBuf = Strings.GetString("ERROR_FATAL_COLORBALANCE");
      }

      MessageBox.Show(this, stBuf,
                      Strings.GetString("MSGBOX_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
    }

    /// <summary>
    /// Refresh repaints the bar at once, so progress text shows even while the UI thread stays
    /// busy.
    /// </summary>
    private void SetStatusMessage(string stMsg) {
      if (StatusBar.Panels.Count >= 1) {
        StatusBar.Panels[0].Text = stMsg;
        StatusBar.Refresh();
      }
    }

    #endregion

    #region Live Updating

    /// <summary>
    /// The old flag value is restored rather than cleared, so nested calls keep the caller's
    /// suppression. With the handler suppressed, UpdateLiveUpdate is called here directly, once.
    /// </summary>
    private void SetLiveUpdate([MarshalAs(UnmanagedType.U1)] bool bEnable) {
      bool bIgnore = m_bIgnoreChange;
      m_bIgnoreChange = true;

      ChkLiveUpdate.Checked = bEnable;
      UpdateLiveUpdate();
      m_bIgnoreChange = bIgnore;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private bool GetLiveUpdate() {
      return ChkLiveUpdate.Checked;
    }

    /// <summary>
    /// Pushes one live-update setting to all three adjustment controls so they act alike.
    /// </summary>
    private void UpdateLiveUpdate() {
      bool bLiveUpdate = GetLiveUpdate();
      m_brightness.SetLiveUpdate(bLiveUpdate);
      m_contrast.SetLiveUpdate(bLiveUpdate);
      m_histogramDisplay.SetLiveUpdate(bLiveUpdate);
    }

    #endregion

    #region Matching Options

    /// <summary>
    /// Index 1 means per band; index 0 or no selection means all bands together.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    private bool GetSelectedMatchPerBand() {
      if (ComboMatchingBands != null && ComboMatchingBands.SelectedIndex == 1) {
        return true;
      } else {
        return false;
      }
    }

    private void SetSelectedMatchPerBand([MarshalAs(UnmanagedType.U1)] bool bPerBand) {
      var pCombo = ComboMatchingBands;
      if (pCombo != null) {
        int iSelect = (!bPerBand) ? 0 : 1;
        pCombo.SelectedIndex = iSelect;
      }
    }

    #endregion

    #region Support Functions

    /// <summary>
    /// The control offset from its base is added to the base brightness. Example: current 30, base
    /// 20, base brightness 5 gives 15 for the conversion.
    /// </summary>
    private double GetAdditiveBrightness(double dContrast, int iCurControlValue,
        int iBaseControlValue, int iBaseBrightness) {
      return m_brightness.GetBrightnessFromControlValue(dContrast, iCurControlValue - iBaseControlValue
          + iBaseBrightness);
    }

    private double GetAdditiveContrast(int iCurControlValue, int iBaseControlValue, int iBaseContrast) {
      return m_contrast.GetContrastFromControlValue(iCurControlValue - iBaseControlValue
          + iBaseContrast);
    }

    /// <summary>
    /// Items that implement IDisposable are disposed before the list is emptied.
    /// </summary>
    private void ClearComboBox(System.Windows.Forms.ComboBox combo) {
      if (combo != null) {
        int cnt = combo.Items.Count;
        for (int i = 0; i < cnt; i++) {
          (combo.Items[i] as IDisposable)?.Dispose();
        }
        combo.Items.Clear();
      }
    }

    /// <summary>
    /// The as cast leaves item null on no selection, which skips the tracking but still refreshes
    /// the enable state.
    /// </summary>
    private void ListSourceJobs_SelectedIndexChanged(object sender, EventArgs e) {
      EncodeSettings item = ListSourceJobs.SelectedItem as EncodeSettings;
      if (item != null) {
        bool changed = (item.stDisplayName.CompareTo(m_stLastSourceJob) != 0 || m_bSourceJobChanged);

        m_bSourceJobChanged = changed;
        m_stLastSourceJob = item.stDisplayName;
      }

      UpdateAutoCorrections();
    }
    #endregion

    #endregion

    #region Overrides

    /// <summary>
    /// The finally block runs base.Dispose(true) even if ReleaseResources throws; the finalizer
    /// path skips ReleaseResources.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
      if (disposing) {
        try {
          ReleaseResources();
        } finally {
          base.Dispose(true);
        }
      } else {
        base.Dispose(false);
      }
    }
    #endregion
  }
}
