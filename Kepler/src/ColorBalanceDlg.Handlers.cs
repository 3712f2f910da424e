/*
 * Edits the colour balancing of a list of encode jobs: the constructor deep-copies the jobs,
 * InitializeControls fills the controls and viewer from the first job, and ColorBalanceDlg_Shown
 * loads a preview when there is exactly one job. Each edit is written to every job's
 * MColorBalancingParams through GetColorBalancing and GetUniform. Uniform entries are keyed by
 * tile id, where -1 means the whole image, and by band, where -1 (iALL_BANDS) holds brightness and
 * contrast. m_bIgnoreChange is set while code fills controls, so handlers do not write those
 * values back into the jobs. OK rebuilds non-uniform corrections when their flags changed, and
 * ReleaseResources frees the native histogram, pipeline and viewer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using GeoEngineCLR;

namespace Kepler {
  public partial class ColorBalanceDlg {

    // The matching methods in the order of ComboMatchingMethod.
    private static readonly HistogramMatchENUM[] s_matchMethods = {
      HistogramMatchENUM.NONE,
      HistogramMatchENUM.HISTOGRAMMATCH_EACHOTHER,
      HistogramMatchENUM.HISTOGRAMMATCH_TOTILE,
      HistogramMatchENUM.HISTOGRAMMATCH_TOFILE,
      HistogramMatchENUM.HISTOGRAM_MATCH_JOB,
      HistogramMatchENUM.HISTOGRAM_MATCH_AREA
    };

    // Brightness and contrast are kept for all bands of a tile together.
    private const int iALL_BANDS = -1;

    /// <summary>
    /// Set when a seam-line, tilt or vignette box changes, so that BtnOK_Click rebuilds the
    /// non-uniform corrections; it is cleared once they are built or removed.
    /// </summary>
    private bool m_bNonUniformDirty;
    /// <summary>
    /// Recreated for each histogram computation; it owns the image stage that m_pImage points into,
    /// so the two are released together in CleanUpImageStages.
    /// </summary>
    private TelveLix.RasterViewer.Pipeline m_pipeline;
    /// <summary>
    /// A native histogram allocated in InitializeControls, refilled by UpdateHistogramControls, and
    /// freed in ReleaseResources with the same 8-byte size given to new.
    /// </summary>
    private unsafe GraphingHistogram* m_pHistogram;
    /// <summary>
    /// Drags use the same handler as mouse moves, so the coordinate labels keep updating while the
    /// mouse is dragged in the viewer.
    /// </summary>
    private TelveLix.ViewerOverlayMouseDragDelegate m_pViewerMouseDrag;

    /// <summary>
    /// The dialog edits copies of the jobs; Jobs returns them.
    /// </summary>
    public ColorBalanceDlg(List<MEncodeJob> jobs) {
      // MinimumSize is taken from the designer size, so the dialog can grow but cannot shrink
      // below its layout.
      InitializeComponent();
      Icon = Globals.GetIcon();
      MinimumSize = Size;
      // Every later edit touches only these copies, so the caller's jobs change only if it reads
      // Jobs back.
      m_jobs = StaticMethods.DeepCopy(jobs);
      // -1 means no source tile has been picked for tile matching yet.
      m_iSourceTileForMatching = -1;
      m_stLastSourceFile = "";
      m_stLastSourceJob = "";
    }

    #region Job parameters

    // The job's colour-balancing parameters; a raster job without any gets new (empty) ones.
    private static MColorBalancingParams GetColorBalancing(MEncodeJob job) {
      // Jobs with no raster source have no colour balancing, and callers skip a null result.
      MRasterSource source = job.RasterSource;
      if (source == null) {
        return null;
      }
      if (source.ColorBalancing == null) {
        // Creating the parameters here lets every editing handler assume that a raster job has a
        // parameter object to write to.
        source.ColorBalancing = MColorBalancingParams.create();
      }
      return source.ColorBalancing;
    }

    // The uniform correction of one tile and band; null (or, with bCreate, a new entry) when none.
    private static MUniformColorBalancingParams GetUniform(MColorBalancingParams cb, int iTileId, int iBand, bool bCreate) {
      // A null array is treated as empty, so the search below simply finds nothing.
      MUniformColorBalancingParams[] uniform = cb.Uniform ?? new MUniformColorBalancingParams[0];
      foreach (MUniformColorBalancingParams p in uniform) {
        // Entries are matched on both keys. For example, (tile 2, band 0) is a histogram stretch,
        // and (tile 2, -1) is that tile's brightness and contrast.
        if (p.TileId == iTileId && p.Band == iBand) {
          return p;
        }
      }
      if (!bCreate) {
        return null;
      }

      // New entries start at a mid point of 0.5 and a contrast of 1.0.
      MUniformColorBalancingParams entry = MUniformColorBalancingParams.create();
      entry.TileId = iTileId;
      entry.Band = iBand;
      entry.Mid = 0.5;
      entry.Contrast = 1.0;
      List<MUniformColorBalancingParams> list = new List<MUniformColorBalancingParams>(uniform);
      list.Add(entry);
      // The parameters keep a copy of the entry; the copy is the one to edit.
      cb.Uniform = list.ToArray();
      // The local entry is disposed once it has been copied into the array.
      entry.Dispose();
      MUniformColorBalancingParams[] stored = cb.Uniform;
      // The new entry was appended, so it is the last element of the array that was read back.
      return stored[stored.Length - 1];
    }

    // The tiles the corrections apply to: the selected ones, or the whole image.
    private List<int> GetSelectedTileIds() {
      List<int> ids = new List<int>();
      // With Entire Image checked the selection is ignored, and the list falls through to the
      // single whole-image id.
      if (!ChkEntireImage.Checked) {
        foreach (ColorBalanceObject obj in GetSelectedColorBalanceProps()) {
          ids.Add(obj.iTileId);
        }
      }
      if (ids.Count == 0) {
        // Both Entire Image and an empty selection give [-1], so callers can always read element
        // 0. A selection of rows 1 and 3 of a mosaic gives [0, 2].
        ids.Add(-1);
      }
      return ids;
    }

    #endregion

    #region Initialization

    private unsafe void InitializeControls() {
      // Setting the combos, checkboxes and sliders below fires their change handlers, and this
      // flag keeps those handlers from writing into the jobs.
      m_bIgnoreChange = true;

      MRasterSource firstSource = (m_jobs.Count > 0) ? m_jobs[0].RasterSource : null;
      int iNumBands = (firstSource != null) ? firstSource.NumBands : 0;
      // The data type, band count and colour space all come from the first job; with no source
      // they fall back to 8-bit and zero bands.
      m_eiDataType = (firstSource != null) ? (LTIDataType) firstSource.DataType : LTIDataType.LTI_DATATYPE_UINT8;
      // Three or more bands are treated as RGB and fewer as grayscale.
      m_eiColorSpace = (iNumBands >= 3) ? LTIColorSpace.RGB : LTIColorSpace.Grayscale;

      // Histogram, brightness and contrast controls on the uniform page.
      m_histogramDisplay = new HistogramControl(m_eiDataType, true, true);
      m_histogramDisplay.Location = new Point(3, 38);
      // The handler delegates are kept in fields and set to null in ReleaseResources.
      m_histogramChange = new HistogramChangedHandler(OnHistogramChanged);
      m_histogramDisplay.SetHistogramChangedHandler(m_histogramChange);
      TabPageUniform.Controls.Add(m_histogramDisplay);

      m_brightness = new BrightnessControl(m_eiDataType);
      m_brightness.Location = new Point(6, LabelBrightness.Bottom + 2);
      m_brightnessChange = new BrightnessChangedHandler(OnBrightnessChanged);
      m_brightness.SetBrightnessChangedHandler(m_brightnessChange);
      TabPageUniform.Controls.Add(m_brightness);

      m_contrast = new BrightnessControl(m_eiDataType);
      m_contrast.Location = new Point(6, LabelContrast.Bottom + 2);
      m_contrastChange = new BrightnessChangedHandler(OnContrastChanged);
      m_contrast.SetBrightnessChangedHandler(m_contrastChange);
      TabPageUniform.Controls.Add(m_contrast);

      ClearComboBox(ComboHistogramSelect);
      for (int i = 0; i < iNumBands; i++) {
        // Item i is tagged with the enum value i, so the selected band index is also the band
        // number used in the uniform entries. Captions are 1-based, so band 0 shows as band 1.
        ComboHistogramSelect.Items.Add(new ColorBalanceHistogramSelectObject((HistogramSelectENUM) i,
            string.Format("{0} {1}", Strings.GetString("CAPITALBAND"), i + 1)));
      }
      if (ComboHistogramSelect.Items.Count > 0) {
        ComboHistogramSelect.SelectedIndex = 0;
      }

      // Tiles: those of a single mosaic job, or the one image of a single job.
      ListViewTiles.Items.Clear();
      // Tiles are listed only for a single job. A mosaic gives ids 0 to n-1, and a plain image
      // gives one row with id -1.
      if (m_jobs.Count == 1 && firstSource != null) {
        MMosaicRasterSource mosaic = firstSource as MMosaicRasterSource;
        if (mosaic != null) {
          for (int i = 0; i < mosaic.Sources.Count; i++) {
            AddTileItem(i, Strings.JustFileNamePlusExt(mosaic.Sources[i].FirstPath));
          }
        } else {
          AddTileItem(-1, Strings.JustFileNamePlusExt(firstSource.FirstPath));
        }
      }
      ChkEntireImage.Checked = true;
      ListViewTiles.Enabled = false;
      SparkleTileSelectButton.Enabled = false;
      GroupTileSelectOptions.Enabled = false;
      // Entire Image can only be unchecked when there is more than one tile to choose from.
      ChkEntireImage.Enabled = (ListViewTiles.Items.Count > 1);

      // Matching settings and colours as the first job has them.
      EncodeSettings settings = (m_jobs.Count > 0) ? (EncodeSettings) m_jobs[0].EncodeSettings : null;
      ComboMatchingMethod.Items.Clear();
      foreach (HistogramMatchENUM eiMethod in s_matchMethods) {
        ComboMatchingMethod.Items.Add(eiMethod == HistogramMatchENUM.HISTOGRAM_MATCH_JOB ? Strings.GetString("HISTOGRAMMATCH_TOJOB") :
            eiMethod == HistogramMatchENUM.HISTOGRAM_MATCH_AREA ? Strings.GetString("HISTOGRAMMATCH_AREA") :
            EncodeSettings.HistogramMatchENUMToString(eiMethod));
      }
      ComboMatchingBands.Items.Clear();
      ComboMatchingBands.Items.Add(Strings.GetString("HISTOGRAMMATCH_ALLBANDS"));
      ComboMatchingBands.Items.Add(Strings.GetString("HISTOGRAMMATCH_PERBAND"));

      m_pColorBalanceColors = new CropDisplayProps();
      if (settings != null) {
        // A stored method that is not in s_matchMethods gives -1, which falls back to index 0
        // (NONE).
        int iMethod = Array.IndexOf(s_matchMethods, settings.eiHistogramMatchMethod);
        ComboMatchingMethod.SelectedIndex = (iMethod >= 0) ? iMethod : 0;
        SetSelectedMatchPerBand(settings.bHistogramMatchPerBand);
        EditSourceFile.Text = settings.stHistogramMatchFile;
        LabelSourceTileName.Text = settings.stHistogramMatchTile;
        CropDisplayProps.Assign(m_pColorBalanceColors, settings.pColorBalanceColors);
        m_pSourceDisplayProps = new DisplayProps();
        DisplayProps.Assign(m_pSourceDisplayProps, settings.GetSourceDisplayProps());
      } else {
        ComboMatchingMethod.SelectedIndex = 0;
        SetSelectedMatchPerBand(false);
      }
      m_stLastSourceFile = EditSourceFile.Text;
      // Red and lime are the defaults until a colour has been picked with the outline or highlight
      // button.
      BtnOutlineColor.BackColor = m_pColorBalanceColors.bHasLineColor ?
          Color.FromArgb(m_pColorBalanceColors.iRed, m_pColorBalanceColors.iGreen, m_pColorBalanceColors.iBlue) : Color.Red;
      BtnHighlightColor.BackColor = m_pColorBalanceColors.bHasHighlightColor ?
          Color.FromArgb(m_pColorBalanceColors.iHLRed, m_pColorBalanceColors.iHLGreen, m_pColorBalanceColors.iHLBlue) : Color.Lime;

      // Non-uniform corrections: a box shows mixed when the jobs differ.
      MultiColorBalancingParams multi = new MultiColorBalancingParams(m_jobs);
      // Each box shows the value shared by all jobs, or Indeterminate when the jobs disagree.
      SetCheckState(ChkNUApplySeamLines, multi.MultiSeamLineMasking);
      SetCheckState(ChkNUApplyTilt, multi.MultiTiltCorrection);
      SetCheckState(ChkNUApplyVignette, multi.MultiVignetteCorrection);

      // The viewer takes the designer panel's place.
      m_viewer = new TelveLix.MultiImagePreviewPanel();
      PanelViewer.Controls.Add(m_viewer);
      m_viewer.Location = new Point(0, 0);
      m_viewer.Name = "previewer";
      m_viewer.BorderStyle = BorderStyle.FixedSingle;
      // The viewer is added to the panel and sized to fill it before any image is set;
      // ColorBalanceDlg_Shown loads the image later.
      m_viewer.Initialize(0);
      m_viewer.Size = PanelViewer.Size;
      m_viewer.SetNullImage(false);
      m_viewer.onPanMsg();
      m_viewer.SetMosaicTileColor(BtnOutlineColor.BackColor.R, BtnOutlineColor.BackColor.G, BtnOutlineColor.BackColor.B);
      m_viewer.SetMosaicTileHighlightColor(BtnHighlightColor.BackColor.R, BtnHighlightColor.BackColor.G, BtnHighlightColor.BackColor.B);

      // The delegates are held in fields, so they stay referenced for as long as the dialog and
      // not only during this method.
      m_pViewerMouseUp = new TelveLix.ViewerOverlayMouseUpDelegate(OnViewerMouseUp);
      m_pViewerMouseMove = new TelveLix.ViewerOverlayMouseMoveDelegate(OnViewerMouseMove);
      m_pViewerMouseDrag = new TelveLix.ViewerOverlayMouseDragDelegate(OnViewerMouseMove);
      m_pViewerMouseEnter = new TelveLix.ViewerOverlayMouseEnterDelegate(OnViewerMouseEnter);
      m_pViewerMouseLeave = new TelveLix.ViewerOverlayMouseLeaveDelegate(OnViewerMouseLeave);
      m_pViewerDecode = new TelveLix.ViewerOverlayDecodeDelegate(OnViewerDecode);
      m_pViewerSetScene = new TelveLix.ViewerOverlaySetSceneDelegate(OnViewerSetScene);
      m_viewer.SetOverlayMouseUpDelegate(m_pViewerMouseUp);
      m_viewer.SetOverlayMouseMoveDelegate(m_pViewerMouseMove);
      m_viewer.SetOverlayMouseDragDelegate(m_pViewerMouseDrag);
      m_viewer.SetOverlayMouseEnterDelegate(m_pViewerMouseEnter);
      m_viewer.SetOverlayMouseLeaveDelegate(m_pViewerMouseLeave);
      m_viewer.SetOverlayDecodeDelegate(m_pViewerDecode);
      m_viewer.SetOverlaySetSceneDelegate(m_pViewerSetScene);
      m_pColorBalanceProgress = new ManagedColorBalanceDelegate(OnColorBalanceProgress);

      ClearPreviewCoords();
      StaticPreviewScale.Text = "";
      SparklePanButton.Checked = true;

      // The histogram must exist before UpdateHistogramControls runs below, which skips
      // computation while it is null.
      m_pHistogram = (GraphingHistogram*) global::Module1.@new(8uL);
      global::Module1.InitGraphingHistogram(m_pHistogram);

      SetLiveUpdate(true);
      // The flag is cleared before the two updates because they set it themselves around their own
      // control writes.
      m_bIgnoreChange = false;

      UpdateHistogramControls();
      UpdateAutoCorrections();
    }

    private void AddTileItem(int iTileId, string stName) {
      ColorBalanceObject obj = new ColorBalanceObject(iTileId, stName);
      // The first column is the 1-based row number, taken from the item count before this row is
      // added.
      ListViewItem item = new ListViewItem(new string[] { Convert.ToString(ListViewTiles.Items.Count + 1), stName });
      item.Tag = obj;
      ListViewTiles.Items.Add(item);
    }

    private static void SetCheckState(CheckBox box, MultiStateSet<bool> values) {
      // Indeterminate is skipped by SetNonUniformFlag, so a mixed box keeps each job's own value
      // until the user clicks it.
      if (values.MultiValues) {
        box.CheckState = CheckState.Indeterminate;
      } else {
        box.Checked = values.FirstValue;
      }
    }

    /// <summary>
    /// The preview is read once the dialog is on screen, so the dialog shows at once.
    /// </summary>
    private void ColorBalanceDlg_Shown(object sender, EventArgs e) {
      // A preview is built only for a single job; with several jobs the viewer stays empty and the
      // histogram shows as null.
      MRasterSource source = (m_jobs.Count == 1) ? m_jobs[0].RasterSource : null;
      if (source == null) {
        return;
      }

      using (new KeplerWaitCursor()) {
        SetStatusMessage(Strings.GetString("SB_GENERATE_PREVIEW"));
        m_previewImage = source.createPreviewerModel(MDataSource.FlagsType.FLAGS_MASK);
        // SetImage reports success with 0. On failure the preview is dropped, so
        // UpdateHistogramControls shows no histogram.
        if (m_previewImage != null && m_viewer.SetImage(m_previewImage) == 0) {
          if (m_pSourceDisplayProps != null) {
            // The band mapping stored in the settings, or chosen with the band selector, is
            // applied before the first draw.
            m_viewer.SetBandMap(m_pSourceDisplayProps);
          }
          m_viewer.UpdateViewer();
          DisplayScale();
          UpdateHistogramControls();
        } else {
          m_previewImage = null;
        }
        SetStatusMessage(" ");
      }
    }

    #endregion

    #region Events

    private void BtnOK_Click(object sender, EventArgs e) {
      // Non-uniform corrections are rebuilt only when a flag changed. A cancelled build keeps the
      // dialog open and does not set a result.
      if (m_bNonUniformDirty && !CreateNonUniformCorrections()) {
        return;
      }

      foreach (MEncodeJob job in m_jobs) {
        EncodeSettings settings = (EncodeSettings) job.EncodeSettings;
        if (settings != null) {
          // The outline and highlight colours are written to every job, because they are only held
          // in the dialog until OK.
          CropDisplayProps.Assign(settings.pColorBalanceColors, m_pColorBalanceColors);
        }
      }

      DialogResult = DialogResult.OK;
      Close();
    }

    // Automatic correction: the chosen matching is stored in every job, replacing the histogram
    // stretches made by hand.
    private void BtnAutoCorrect_Click(object sender, EventArgs e) {
      HistogramMatchENUM eiMethod = GetSelectedMatchMethod();
      bool bPerBand = GetSelectedMatchPerBand();
      // The selected item is used only for job matching, and only when it is an EncodeSettings.
      EncodeSettings sourceJob = ListSourceJobs.SelectedItem as EncodeSettings;

      using (new KeplerWaitCursor()) {
        foreach (MEncodeJob job in m_jobs) {
          EncodeSettings settings = (EncodeSettings) job.EncodeSettings;
          if (settings != null) {
            settings.eiHistogramMatchMethod = eiMethod;
            settings.bHistogramMatchPerBand = bPerBand;
            // Only the field that belongs to the chosen method is written; the other stored source
            // names are left as they were.
            if (eiMethod == HistogramMatchENUM.HISTOGRAMMATCH_TOFILE) {
              settings.stHistogramMatchFile = EditSourceFile.Text;
            } else if (eiMethod == HistogramMatchENUM.HISTOGRAM_MATCH_JOB && sourceJob != null) {
              settings.stHistogramMatchFile = sourceJob.EncodeJob.DataSource.FirstPath;
            } else if (eiMethod == HistogramMatchENUM.HISTOGRAMMATCH_TOTILE) {
              settings.stHistogramMatchTile = LabelSourceTileName.Text;
            }
          }

          MColorBalancingParams cb = GetColorBalancing(job);
          if (cb != null) {
            List<MUniformColorBalancingParams> kept = new List<MUniformColorBalancingParams>();
            foreach (MUniformColorBalancingParams p in cb.Uniform ?? new MUniformColorBalancingParams[0]) {
              // Only the all-bands entries survive, so automatic matching keeps each tile's
              // brightness and contrast.
              if (p.Band == iALL_BANDS) {
                kept.Add(p);
              }
            }
            cb.Uniform = kept.ToArray();
          }
        }
      }

      // Storing the source here consumes any pending source-file or source-job change.
      m_bSourceFileChanged = false;
      m_bSourceJobChanged = false;
      m_bDirty = true;
      m_bHistogramsDirty = true;
      UpdateHistogramControls();
      UpdateAutoCorrections();
    }

    private void BtnBandSelector_Click(object sender, EventArgs e) {
      MRasterSource source = (m_jobs.Count > 0) ? m_jobs[0].RasterSource : null;
      int iNumBands = (source != null) ? source.NumBands : 0;
      // With no bands there is nothing to map, so the band dialog is not shown.
      if (iNumBands == 0) {
        return;
      }

      // The band dialog starts from the current mapping, or from new defaults when none is set
      // yet.
      using (ImageControlDlg dlg = new ImageControlDlg(m_pSourceDisplayProps ?? new DisplayProps(), iNumBands)) {
        if (dlg.ShowDialog(this) != DialogResult.OK) {
          return;
        }
        // A new object holds a copy of the dialog's result, so the stored mapping does not depend
        // on the dialog after it is disposed.
        m_pSourceDisplayProps = new DisplayProps();
        DisplayProps.Assign(m_pSourceDisplayProps, dlg.GetDisplayProps());
      }

      // The viewer is updated only if it already has an image; otherwise the mapping is applied
      // when the preview loads.
      if (m_viewer != null && m_viewer.HasContent()) {
        m_viewer.SetBandMap(m_pSourceDisplayProps);
        m_viewer.UpdateViewer();
      }
    }

    private void BtnBrowseSourceFile_Click(object sender, EventArgs e) {
      using (OpenFileDialog dlg = new OpenFileDialog()) {
        dlg.Filter = Strings.GetFilePickerFilterString();
        dlg.CheckFileExists = true;
        if (dlg.ShowDialog(this) != DialogResult.OK) {
          return;
        }
        EditSourceFile.Text = dlg.FileName;
        // Runs the same handling as when the user leaves the edit box after typing a path.
        EditSourceFile_Leave(sender, e);
      }
    }

    private void BtnHighlightColor_Click(object sender, EventArgs e) {
      using (ColorDialog dlg = new ColorDialog()) {
        dlg.AnyColor = true;
        dlg.FullOpen = true;
        dlg.Color = BtnHighlightColor.BackColor;
        if (dlg.ShowDialog(this) != DialogResult.OK) {
          return;
        }
        // Setting the flag makes InitializeControls use these values instead of the lime default
        // the next time the colours are loaded.
        m_pColorBalanceColors.bHasHighlightColor = true;
        m_pColorBalanceColors.iHLRed = dlg.Color.R;
        m_pColorBalanceColors.iHLGreen = dlg.Color.G;
        m_pColorBalanceColors.iHLBlue = dlg.Color.B;
        BtnHighlightColor.BackColor = dlg.Color;
        m_bDirty = true;
        if (m_viewer != null) {
          m_viewer.SetMosaicTileHighlightColor(dlg.Color.R, dlg.Color.G, dlg.Color.B);
          m_viewer.UpdateViewer();
        }
      }
    }

    private void BtnOutlineColor_Click(object sender, EventArgs e) {
      using (ColorDialog dlg = new ColorDialog()) {
        dlg.AnyColor = true;
        dlg.FullOpen = true;
        dlg.Color = BtnOutlineColor.BackColor;
        if (dlg.ShowDialog(this) != DialogResult.OK) {
          return;
        }
        // Setting the flag makes InitializeControls use these values instead of the red default
        // the next time the colours are loaded.
        m_pColorBalanceColors.bHasLineColor = true;
        m_pColorBalanceColors.iRed = dlg.Color.R;
        m_pColorBalanceColors.iGreen = dlg.Color.G;
        m_pColorBalanceColors.iBlue = dlg.Color.B;
        BtnOutlineColor.BackColor = dlg.Color;
        m_bDirty = true;
        if (m_viewer != null) {
          m_viewer.SetMosaicTileColor(dlg.Color.R, dlg.Color.G, dlg.Color.B);
          m_viewer.UpdateViewer();
        }
      }
    }

    // Drops every correction of every job, uniform and non-uniform.
    private void BtnRemoveCorrections_Click(object sender, EventArgs e) {
      // Every job is reset, including its histogram matching method, and not only the selected
      // tiles.
      foreach (MEncodeJob job in m_jobs) {
        MColorBalancingParams cb = GetColorBalancing(job);
        if (cb != null) {
          cb.Uniform = new MUniformColorBalancingParams[0];
          cb.NonUniform = new MNonUniformColorBalancingParams[0];
          cb.SeamLineMasking = false;
          cb.TiltCorrection = false;
          cb.VignetteCorrection = false;
        }
        EncodeSettings settings = (EncodeSettings) job.EncodeSettings;
        if (settings != null) {
          settings.eiHistogramMatchMethod = HistogramMatchENUM.NONE;
        }
      }

      // The boxes are cleared under the ignore flag, so SetNonUniformFlag does not mark the
      // corrections for rebuilding.
      m_bIgnoreChange = true;
      ChkNUApplySeamLines.Checked = false;
      ChkNUApplyTilt.Checked = false;
      ChkNUApplyVignette.Checked = false;
      ComboMatchingMethod.SelectedIndex = 0;
      m_bIgnoreChange = false;

      // Nothing non-uniform is left to build, so OK will not run CreateNonUniformCorrections for
      // this change.
      m_bNonUniformDirty = false;
      m_bDirty = true;
      m_bHistogramsDirty = true;
      UpdateHistogramControls();
      UpdateAutoCorrections();
    }

    private void BtnSelectAllTiles_Click(object sender, EventArgs e) {
      foreach (ListViewItem item in ListViewTiles.Items) {
        item.Selected = true;
      }
      // The histogram and sliders are refreshed because GetSelectedTileIds now returns a different
      // first tile.
      CreateOverlayOfSelectedTiles(true);
      UpdateHistogramControls();
      UpdateAutoCorrections();
    }

    private void BtnSelectNoTiles_Click(object sender, EventArgs e) {
      ListViewTiles.SelectedItems.Clear();
      // With no selection, GetSelectedTileIds falls back to the whole image, so the controls show
      // its values.
      ClearOverlay(true);
      UpdateHistogramControls();
      UpdateAutoCorrections();
    }

    private void ChkNUApplySeamLines_CheckedChanged(object sender, EventArgs e) {
      // The lambda names the one parameter this box controls, so SetNonUniformFlag can be shared
      // by all three boxes.
      SetNonUniformFlag(ChkNUApplySeamLines, (cb, b) => cb.SeamLineMasking = b);
    }

    private void ChkNUApplyTilt_CheckedChanged(object sender, EventArgs e) {
      SetNonUniformFlag(ChkNUApplyTilt, (cb, b) => cb.TiltCorrection = b);
    }

    private void ChkNUApplyVignette_CheckedChanged(object sender, EventArgs e) {
      SetNonUniformFlag(ChkNUApplyVignette, (cb, b) => cb.VignetteCorrection = b);
    }

    private void SetNonUniformFlag(CheckBox box, Action<MColorBalancingParams, bool> setter) {
      // Indeterminate carries no single value to store, so each job keeps the value it already
      // has.
      if (m_bIgnoreChange || box.CheckState == CheckState.Indeterminate) {
        return;
      }
      foreach (MEncodeJob job in m_jobs) {
        MColorBalancingParams cb = GetColorBalancing(job);
        if (cb != null) {
          // The flag is written to every job, even when the box shows the value of several jobs.
          setter(cb, box.Checked);
        }
      }
      m_bNonUniformDirty = true;
      m_bDirty = true;
    }

    private void GroupTileSelectOptions_EnabledChanged(object sender, EventArgs e) {
      if (m_viewer != null) {
        // Tile selection is drawn only while the tile options are enabled and Show Tile Outlines
        // is checked.
        m_viewer.SetMosaicTileShowSelection(GroupTileSelectOptions.Enabled && ChkShowTileOutlines.Checked);
        m_viewer.UpdateViewer();
      }
    }

    private void SparkleToolbar_ButtonClick(object sender, EventArgs e) {
      ToolStripButton btn = sender as ToolStripButton;
      if (m_viewer == null || btn == null || !btn.Visible || !btn.Enabled) {
        return;
      }

      // The band selector and home buttons act at once and leave the current mouse mode unchanged.
      if (btn == SparkleBandSelectButton) {
        BtnBandSelector_Click(sender, e);
        return;
      }
      if (btn == SparkleHomeButton) {
        using (new KeplerWaitCursor()) {
          m_viewer.onHomeMsg();
          m_viewer.UpdateViewer();
          DisplayScale();
        }
        return;
      }

      // The four mode buttons behave as one group: only the clicked one stays checked, and it sets
      // the viewer's mode.
      SparkleZoomInButton.Checked = (btn == SparkleZoomInButton);
      SparkleZoomOutButton.Checked = (btn == SparkleZoomOutButton);
      SparklePanButton.Checked = (btn == SparklePanButton);
      SparkleTileSelectButton.Checked = (btn == SparkleTileSelectButton);
      if (btn == SparkleZoomInButton) {
        m_viewer.onZoomInMsg();
      } else if (btn == SparkleZoomOutButton) {
        m_viewer.onZoomOutMsg();
      } else if (btn == SparklePanButton) {
        m_viewer.onPanMsg();
      } else if (btn == SparkleTileSelectButton) {
        m_viewer.onFeatureSelectMsg();
      }
      m_viewer.UpdateViewer();
    }

    private void OnViewerMouseMove(int mouseX, int mouseY, double geoX, double geoY) {
      if (m_viewer != null && m_viewer.HasContent()) {
        // The geographic coordinates are formatted with the shared extent format, and the screen
        // position is not shown.
        StaticPreviewXCoord.Text = string.Format(Strings.GetString("FORMAT_EXTENT"), geoX);
        StaticPreviewYCoord.Text = string.Format(Strings.GetString("FORMAT_EXTENT"), geoY);
      } else {
        ClearPreviewCoords();
      }
    }

    private void OnViewerMouseUp(int mouseX, int mouseY, double geoX, double geoY, uint flags) {
      // Only zoom clicks change the scale, so pan and selection clicks leave the scale label as it
      // is.
      if (m_viewer != null && m_viewer.HasContent() && (SparkleZoomInButton.Checked || SparkleZoomOutButton.Checked)) {
        DisplayScale();
      }
    }

    #endregion

    #region Histograms, brightness and contrast

    private HistogramMatchENUM GetSelectedMatchMethod() {
      int iIndex = ComboMatchingMethod.SelectedIndex;
      // No selection (-1), or any index beyond the table, is read as NONE.
      return (iIndex >= 0 && iIndex < s_matchMethods.Length) ? s_matchMethods[iIndex] : HistogramMatchENUM.NONE;
    }

    /// <summary>
    /// Shows the histogram of the chosen band of the first chosen tile, and the stretch,
    /// brightness and contrast that tile has.
    /// </summary>
    private unsafe void UpdateHistogramControls() {
      if (m_histogramDisplay == null) {
        return;
      }

      // A negative value means no band is selected, which skips both the histogram and the
      // stretch.
      int iBand = (int) GetSelectedHistogram();
      List<int> tiles = GetSelectedTileIds();
      MColorBalancingParams cb = (m_jobs.Count > 0) ? GetColorBalancing(m_jobs[0]) : null;

      bool bHistogram = false;
      if (iBand >= 0 && m_previewImage != null && m_pHistogram != null) {
        if (m_pipeline != null) {
          m_pipeline.Dispose();
          m_pipeline = null;
        }
        m_pipeline = new TelveLix.RasterViewer.Pipeline();
        // The whole-image id -1 is raised to 0 because openTile takes an unsigned tile number, so
        // the whole image opens tile 0.
        uint iTile = (uint) Math.Max(tiles[0], 0);
        // The previous pipeline was disposed above, so only one pipeline and its image stage are
        // held at a time.
        if (m_previewImage.openTile(iTile, ref m_pipeline) == 0) {
          m_pImage = m_pipeline.ImageStage;
          bHistogram = global::Module1.ComputeGraphingHistogram(m_pHistogram, m_pImage, iBand);
        }
      }

      // The display and sliders fire change events while they are being set; the flag stops those
      // events from writing the shown values back into the jobs.
      m_bIgnoreChange = true;
      if (bHistogram) {
        m_histogramDisplay.SetGraphingHistogram(m_pHistogram);
      } else {
        SetNullHistogram(m_histogramDisplay);
      }

      MUniformColorBalancingParams stretch = (cb != null && iBand >= 0) ? GetUniform(cb, tiles[0], iBand, false) : null;
      // A stored stretch is shown only over a real histogram; otherwise the display keeps its own
      // limits.
      if (stretch != null && bHistogram) {
        m_histogramDisplay.SetMinValue((int) stretch.Min);
        m_histogramDisplay.SetMaxValue((int) stretch.Max);
        m_histogramDisplay.SetMidPercent(stretch.Mid);
      }

      // Brightness and contrast are read from the first job only, from the all-bands entry of the
      // first chosen tile.
      MUniformColorBalancingParams bc = (cb != null) ? GetUniform(cb, tiles[0], iALL_BANDS, false) : null;
      int iContrast = 0;
      int iBrightness = 0;
      if (bc != null) {
        m_contrast.ConvertContrastToControlValue(bc.Contrast, &iContrast);
        // Brightness is converted together with contrast, because its slider position depends on
        // the contrast.
        m_brightness.ConvertBrightnessToControlValue(bc.Brightness, bc.Contrast, &iBrightness);
      }
      // A tile with no entry shows both sliders at 0.
      m_contrast.SetValue(iContrast);
      m_brightness.SetValue(iBrightness);
      m_bIgnoreChange = false;
    }

    // The stretch of the chosen band is stored for every chosen tile of every job.
    private void OnHistogramChanged(SliderSelectionENUM eiSlider) {
      if (m_bIgnoreChange) {
        return;
      }
      int iBand = (int) GetSelectedHistogram();
      if (iBand < 0) {
        return;
      }

      foreach (MEncodeJob job in m_jobs) {
        MColorBalancingParams cb = GetColorBalancing(job);
        if (cb == null) {
          continue;
        }
        foreach (int iTile in GetSelectedTileIds()) {
          // Entries are created where missing, so a tile that never had a stretch gets one for
          // this band. With Entire Image checked, the tile is -1.
          MUniformColorBalancingParams p = GetUniform(cb, iTile, iBand, true);
          p.Min = m_histogramDisplay.GetMinValue();
          p.Mid = m_histogramDisplay.GetMidPercent();
          p.Max = m_histogramDisplay.GetMaxValue();
        }
      }
      m_bDirty = true;
      // The histograms are marked out of date because the stored stretches changed.
      m_bHistogramsDirty = true;
    }

    /// <summary>
    /// Stores the brightness and contrast of the controls for every chosen tile of every job.
    /// </summary>
    private void OnBrightnessContrastChanged(bool bBrightness, bool bContrast, int iDelta) {
      if (m_bIgnoreChange || (!bBrightness && !bContrast)) {
        return;
      }

      double dContrast = m_contrast.GetContrast();
      // Contrast is read first because the brightness value is computed from it.
      double dBrightness = m_brightness.GetBrightness(dContrast);
      foreach (MEncodeJob job in m_jobs) {
        MColorBalancingParams cb = GetColorBalancing(job);
        if (cb == null) {
          continue;
        }
        foreach (int iTile in GetSelectedTileIds()) {
          // Brightness and contrast are kept in the all-bands entry, apart from the per-band
          // stretches that automatic correction drops.
          MUniformColorBalancingParams p = GetUniform(cb, iTile, iALL_BANDS, true);
          p.Contrast = dContrast;
          p.Brightness = dBrightness;
        }
      }
      m_bDirty = true;
    }

    /// <summary>
    /// Makes the non-uniform correction of each tile of each job that asks for one, with a
    /// progress dialog whose Cancel stops it; false when cancelled.
    /// </summary>
    private bool CreateNonUniformCorrections() {
      using (NonUniformCBProgressDlg progress = new NonUniformCBProgressDlg()) {
        progress.Show(this);
        int iJob = 0;
        foreach (MEncodeJob job in m_jobs) {
          MColorBalancingParams cb = GetColorBalancing(job);
          if (cb == null) {
            continue;
          }
          List<MNonUniformColorBalancingParams> corrections = new List<MNonUniformColorBalancingParams>();
          // A job with all three flags off gets an empty array, which clears any corrections it
          // had before.
          if (cb.SeamLineMasking || cb.TiltCorrection || cb.VignetteCorrection) {
            MMosaicRasterSource mosaic = job.RasterSource as MMosaicRasterSource;
            // A non-mosaic job counts as one tile and gets TileId -1, the same id used elsewhere
            // for the whole image.
            int iTiles = (mosaic != null) ? mosaic.Sources.Count : 1;
            for (int i = 0; i < iTiles; i++) {
              // The cancel flag is checked before each tile, so a cancel stops the build at the
              // next tile.
              if (NonUniformCBProgressDlg.bCANCEL) {
                return false;
              }
              // Overall progress is the share of whole jobs plus the share of tiles in this job.
              // For example, with 2 jobs, the second job (iJob 1) at tile 2 of 4 gives (1 + 0.5) /
              // 2 = 0.75, shown as 75%.
              float fDone = (iJob + (float) i / iTiles) / m_jobs.Count;
              progress.SetProgress(fDone, string.Format(Strings.GetString("SB_GENERATING_NONUNIFORM_CORRECTION"), (int) (fDone * 100.0)));
              OnNonUniformProgress(fDone);
              MNonUniformColorBalancingParams p = MNonUniformColorBalancingParams.create();
              p.TileId = (mosaic != null) ? i : -1;
              p.SeamLineMasking = cb.SeamLineMasking;
              p.TiltCorrection = cb.TiltCorrection;
              p.VignetteCorrection = cb.VignetteCorrection;
              corrections.Add(p);
            }
          }
          // The array is assigned before the list items are disposed, as with new uniform entries
          // in GetUniform.
          cb.NonUniform = corrections.ToArray();
          foreach (MNonUniformColorBalancingParams p in corrections) {
            p.Dispose();
          }
          iJob++;
        }
        SetStatusMessage(" ");
      }
      m_bNonUniformDirty = false;
      // The result is false if Cancel was pressed during the build.
      return !NonUniformCBProgressDlg.bCANCEL;
    }

    #endregion

    #region Overlay and resources

    /// <summary>
    /// bUpdate false lets a caller batch several changes into one redraw.
    /// </summary>
    private void ClearOverlay(bool bUpdate) {
      if (m_viewer != null) {
        m_viewer.RemoveAllMosaicTiles();
        if (bUpdate) {
          m_viewer.UpdateViewer();
        }
      }
    }

    // Outlines the chosen tiles (the engine draws a mosaic's tiles); one chosen tile is highlighted.
    private void CreateOverlayOfSelectedTiles(bool bUpdate) {
      if (m_viewer == null) {
        return;
      }
      // Clearing without a redraw lets the method redraw once, at the end.
      ClearOverlay(false);
      // Tile numbers are drawn only while at least one row is selected.
      m_viewer.SetMosaicTileDrawNumber(ListViewTiles.SelectedItems.Count > 0);
      m_viewer.SetMosaicTileShowSelection(GroupTileSelectOptions.Enabled && ChkShowTileOutlines.Checked);
      if (bUpdate) {
        m_viewer.UpdateViewer();
      }
    }

    private unsafe void CleanUpImageStages() {
      if (m_viewer != null) {
        // The viewer lets go of the image first, and then the image stage and the pipeline that
        // owns it are released.
        m_viewer.SetNullImage(false);
      }
      m_pImage = null;
      if (m_pipeline != null) {
        m_pipeline.Dispose();
        m_pipeline = null;
      }
      m_previewImage = null;
    }

    private unsafe void ReleaseResources() {
      CleanUpImageStages();
      // The native histogram's own data is released before its 8-byte block is deleted.
      if (m_pHistogram != null) {
        global::Module1.ReleaseGraphingHistogram(m_pHistogram);
        global::Module1.delete(m_pHistogram, 8uL);
        m_pHistogram = null;
      }
      if (m_viewer != null) {
        m_viewer.Dispose();
        m_viewer = null;
      }
      if (components != null) {
        components.Dispose();
      }
      // The delegates are dropped so the dialog no longer references its handlers after it closes.
      m_histogramChange = null;
      m_brightnessChange = null;
      m_contrastChange = null;
      m_pColorBalanceProgress = null;
    }

    private void SetWindowPosition() {
      // A negative stored position means none has been saved, so the default start position is
      // kept.
      if (iWINDOWX >= 0 && iWINDOWY >= 0) {
        StartPosition = FormStartPosition.Manual;
        Location = new Point(iWINDOWX, iWINDOWY);
      }
      if (iWINDOWW > 0 && iWINDOWH > 0) {
        // A saved size smaller than the minimum is raised to it. For example, a saved width of 300
        // with a minimum width of 640 opens 640 wide.
        Size = new Size(Math.Max((int) iWINDOWW, MinimumSize.Width), Math.Max((int) iWINDOWH, MinimumSize.Height));
      }
      if (bWINDOWMAX) {
        WindowState = FormWindowState.Maximized;
      }
    }

    private void SaveWindowPosition() {
      bWINDOWMAX = (WindowState == FormWindowState.Maximized);
      // When maximized or minimized, RestoreBounds gives the normal-state size, so the saved size
      // is the restored window and not the maximized one.
      Rectangle rc = (WindowState == FormWindowState.Normal) ? Bounds : RestoreBounds;
      iWINDOWX = (short) rc.X;
      iWINDOWY = (short) rc.Y;
      iWINDOWW = (short) rc.Width;
      iWINDOWH = (short) rc.Height;
    }

    /// <summary>
    /// A job can be matched to when it is a raster job with as many bands as the jobs here.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    private bool isValidSource(EncodeSettings settings) {
      // A job with no raster source cannot be matched against.
      if (settings == null || settings.EncodeJob == null || settings.EncodeJob.RasterSource == null) {
        return false;
      }
      MRasterSource own = (m_jobs.Count > 0) ? m_jobs[0].RasterSource : null;
      // The band count is compared with the first job's only, so a mismatch there rejects the
      // source.
      return own != null && settings.EncodeJob.RasterSource.NumBands == own.NumBands;
    }

    #endregion
  }
}
