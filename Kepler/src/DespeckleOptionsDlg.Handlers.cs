/*
 * Edits the despeckling settings of one or more encode jobs, working on deep copies of them.
 * Initialize reads each job's despeckling parameters and source data type into multi-value sets; a
 * set whose jobs disagree shows as an indeterminate checkbox or an empty edit box. The Leave
 * handlers clamp typed values and replace a set with that single value, marked dirty. BtnOK_Click
 * then writes only the dirty sets into every job. With exactly one job, a preview shows the first
 * tile under a threshold observer whose threshold follows the edits, and m_bIgnoreChange keeps
 * control events quiet while Initialize fills the controls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GeoEngineCLR;

namespace Kepler {
  public partial class DespeckleOptionsDlg {

    // Range of the point spacing (pixels between the samples that decide a speckle).
    private const int iMIN_POINT_DENSITY = 1;
    private const int iMAX_POINT_DENSITY = 64;

    /// <summary>
    /// Passed by ref to CroppingDlgCommon.OpenFirstTile when the preview image is opened.
    /// </summary>
    private TelveLix.RasterViewer.Pipeline m_pipeline = null;

    /// <summary>
    /// The dialog edits copies of the jobs, so Cancel leaves the caller's jobs as they were; Jobs
    /// returns the edited copies.
    /// </summary>
    public DespeckleOptionsDlg(IList<MEncodeJob> jobs) {
      InitializeComponent();
      m_jobs = StaticMethods.DeepCopy(jobs);
      // The sets start empty and are filled by Initialize.
      m_multiIsDespeckling = new MultiStateSet<bool>();
      m_multiDataType = new MultiStateSet<PixelDataTypeENUM>();
      m_multiThreshold = new MultiStateSet<double>();
      m_multiPointDensity = new MultiStateSet<int>();
      // Default threshold range for 8-bit unsigned samples; Initialize narrows or widens it once
      // the jobs' data type is known.
      m_dMinThreshold = 0;
      m_dMaxThreshold = 255;
    } // DespeckleOptionsDlg()

    /// <summary>
    /// Yields null when the job is null or its data sink is not an MEncodeProps; callers skip such
    /// jobs.
    /// </summary>
    private static MDespecklingParams GetDespecklingParams(MEncodeJob job) {
      MEncodeProps props = (job != null) ? job.DataSink as MEncodeProps : null;
      return (props != null) ? props.Despeckling : null;
    } // GetDespecklingParams()

    // Reads the jobs' despeckling settings into the multi-value sets and the controls.
    private void Initialize() {
      // Setting the controls below would otherwise fire their change handlers.
      m_bIgnoreChange = true;

      m_multiIsDespeckling.Clear();
      m_multiDataType.Clear();
      m_multiThreshold.Clear();
      m_multiPointDensity.Clear();

      foreach(MEncodeJob job in m_jobs) {
        MDespecklingParams despeckle = GetDespecklingParams(job);
        if(despeckle != null) {
          // Despeckling counts as on for any format other than NONE.
          m_multiIsDespeckling.PushValue(despeckle.Format != MDespecklingParams.DespecklingFormat.NONE);
          m_multiThreshold.PushValue(despeckle.Threshold);
          m_multiPointDensity.PushValue(despeckle.PointDensity);
        } else {
          // A job without despeckling parameters still pushes an entry, so it takes part in
          // deciding whether the sets hold one value or several.
          m_multiIsDespeckling.PushMissingValue();
          m_multiThreshold.PushMissingValue();
          m_multiPointDensity.PushMissingValue();
        }
        MRasterSource source = job.RasterSource;
        if(source != null) {
          m_multiDataType.PushValue(source.DataType);
        } else {
          m_multiDataType.PushMissingValue();
        }
      }

      // The threshold is a sample value, so its range is that of the images' data type.
      PixelDataTypeENUM eiDataType = m_multiDataType.SingleValue ? m_multiDataType.FirstValue : PixelDataTypeENUM.INVALID;
      switch(eiDataType) {
        case PixelDataTypeENUM.PIXEL_DATA_TYPE_S8:
          m_dMinThreshold = -128;
          m_dMaxThreshold = 127;
          break;
        case PixelDataTypeENUM.PIXEL_DATA_TYPE_U16:
          m_dMinThreshold = 0;
          m_dMaxThreshold = 65535;
          break;
        case PixelDataTypeENUM.PIXEL_DATA_TYPE_S16:
          m_dMinThreshold = -32768;
          m_dMaxThreshold = 32767;
          break;
        default:
          m_dMinThreshold = 0;
          m_dMaxThreshold = 255;
          break;
      }
      SliderThreshold.Minimum = (int) m_dMinThreshold;
      SliderThreshold.Maximum = (int) m_dMaxThreshold;
      SliderPointDensity.Minimum = iMIN_POINT_DENSITY;
      SliderPointDensity.Maximum = iMAX_POINT_DENSITY;

      // Jobs that disagree leave the checkbox indeterminate.
      if(m_multiIsDespeckling.MultiValues) {
        ChkDespeckling.CheckState = CheckState.Indeterminate;
      } else {
        ChkDespeckling.Checked = m_multiIsDespeckling.FirstValue;
      }

      if(m_multiThreshold.SingleValue) {
        // The double threshold is shown truncated to an int, so 12.7 shows as 12.
        int iThreshold = (int) m_multiThreshold.FirstValue;
        EditThreshold.Text = Convert.ToString(iThreshold);
        SetThresholdSliderValue(iThreshold);
      } else {
        EditThreshold.Text = "";
      }

      if(m_multiPointDensity.SingleValue) {
        EditPointDensity.Text = Convert.ToString(m_multiPointDensity.FirstValue);
        SetPointDensitySliderValue(m_multiPointDensity.FirstValue);
      } else {
        EditPointDensity.Text = "";
      }

      // The panels stay enabled for both checked and indeterminate states.
      UpdatePanels(ChkDespeckling.CheckState != CheckState.Unchecked);
      m_bIgnoreChange = false;
    } // Initialize()

    // Writes the changed settings (and only those) into every job.
    private void BtnOK_Click(object sender, System.EventArgs e) {
      // Runs the Leave handlers first, so text still in the boxes is clamped and pushed into the
      // sets before they are written.
      EditThreshold_Leave(EditThreshold, null);
      EditPointDensity_Leave(EditPointDensity, null);

      foreach(MEncodeJob job in m_jobs) {
        MDespecklingParams despeckle = GetDespecklingParams(job);
        if(despeckle == null) {
          continue;
        }
        // Only dirty sets are written, so a value the user left untouched keeps each job's own
        // setting; checked maps to DOQ and unchecked to NONE.
        if(m_multiIsDespeckling.IsDirty) {
          despeckle.Format = m_multiIsDespeckling.FirstValue ? MDespecklingParams.DespecklingFormat.DOQ : MDespecklingParams.DespecklingFormat.NONE;
        }
        if(m_multiThreshold.IsDirty) {
          despeckle.Threshold = m_multiThreshold.FirstValue;
        }
        if(m_multiPointDensity.IsDirty) {
          despeckle.PointDensity = m_multiPointDensity.FirstValue;
        }
      }

      DialogResult = System.Windows.Forms.DialogResult.OK;
      Close();
    } // BtnOK_Click()

    // The preview shows the single job's image with the threshold observer over it.
    private unsafe void CreatePreviewImage() {
      // A preview is built only when there is a viewer and exactly one job.
      if(m_pViewer == null || m_jobs.Count != 1) {
        return;
      }
      MRasterSource source = m_jobs[0].RasterSource;
      MPreviewerImageStageManager preview = (source != null) ? source.createPreviewerModel(MDataSource.FlagsType.FLAGS_MASK) : null;
      TelveLix.LTIImageStage* image = CroppingDlgCommon.OpenFirstTile(preview, ref m_pipeline);
      // With no tile to show, the viewer is told to show an empty image and no observer is made.
      if(image == null) {
        m_pViewer.SetNullImage(true);
        return;
      }

      m_pImageStage = image;

      // The old observer is freed before a new one is made, so only one is held at a time.
      DeleteObserver();
      m_thresholdObserver = ThresholdObserver.create(m_pImageStage);
      // With mixed thresholds the observer starts at the bottom of the range.
      m_thresholdObserver->setThreshold(m_multiThreshold.SingleValue ? m_multiThreshold.FirstValue : m_dMinThreshold);

      m_pViewer.SetImage(m_pImageStage);
      EnableThresholdFilter(ChkShowThreshold.Checked);
      DisplayScale();
    } // CreatePreviewImage()

    /// <summary>
    /// Frees the observer and nulls the pointer, so EnableThresholdFilter and
    /// UpdateThresholdFilterThreshold skip it afterwards.
    /// </summary>
    private unsafe void DeleteObserver() {
      if(m_thresholdObserver != null) {
        global::Module1.delete(m_thresholdObserver, 8uL);
        m_thresholdObserver = null;
      }
    } // DeleteObserver()

    private void EditPointDensity_Leave(object sender, System.EventArgs e) {
      int iValue;
      if(!int.TryParse(EditPointDensity.Text, out iValue)) {
        // A box left empty keeps the values the jobs have.
        if(m_multiPointDensity.SingleValue) {
          EditPointDensity.Text = Convert.ToString(m_multiPointDensity.FirstValue);
        }
        return;
      }
      // Clamps to the slider range, so 100 becomes 64 and 0 becomes 1; the sets are updated only
      // when the result differs from the one current value or the values were mixed.
      iValue = Math.Min(Math.Max(iValue, SliderPointDensity.Minimum), SliderPointDensity.Maximum);
      EditPointDensity.Text = Convert.ToString(iValue);
      SetPointDensitySliderValue(iValue);
      if(!m_multiPointDensity.SingleValue || m_multiPointDensity.FirstValue != iValue) {
        UpdatePointDensity((uint) iValue);
      }
    } // EditPointDensity_Leave()

    private void EditThreshold_Leave(object sender, System.EventArgs e) {
      int iValue;
      if(!int.TryParse(EditThreshold.Text, out iValue)) {
        if(m_multiThreshold.SingleValue) {
          EditThreshold.Text = Convert.ToString((int) m_multiThreshold.FirstValue);
        }
        return;
      }
      // Clamps to the data type's range, for example -200 becomes -128 for S8 and 70000 becomes
      // 65535 for U16.
      iValue = (int) Math.Min(Math.Max(iValue, m_dMinThreshold), m_dMaxThreshold);
      EditThreshold.Text = Convert.ToString(iValue);
      SetThresholdSliderValue(iValue);
      if(!m_multiThreshold.SingleValue || m_multiThreshold.FirstValue != iValue) {
        UpdateThresholdFilterThreshold(iValue);
      }
    } // EditThreshold_Leave()

    // Shows (or hides) the samples at or below the threshold in the preview.
    private unsafe void EnableThresholdFilter(bool bEnable) {
      if(m_thresholdObserver != null) {
        m_thresholdObserver->setEnabled(bEnable);
        UpdateViewer();
      }
    } // EnableThresholdFilter()

    private void SetWindowPosition() {
      // A saved position is applied only when both coordinates are non-negative.
      if(iWINDOWX >= 0 && iWINDOWY >= 0) {
        StartPosition = FormStartPosition.Manual;
        Location = new Point(iWINDOWX, iWINDOWY);
      }
      // A resizable dialog (one job, with preview) gets its last size back.
      if(iWINDOWW > 0 && iWINDOWH > 0 && FormBorderStyle == FormBorderStyle.Sizable) {
        // The restored size never falls below the form's MinimumSize.
        Size = new Size(Math.Max((int) iWINDOWW, MinimumSize.Width), Math.Max((int) iWINDOWH, MinimumSize.Height));
        if(bWINDOWMAX) {
          WindowState = FormWindowState.Maximized;
        }
      }
    } // SetWindowPosition()

    private void SaveWindowPosition() {
      // When maximized or minimized, RestoreBounds gives the normal-state rectangle, so that is
      // what gets saved.
      Rectangle rc = (WindowState == FormWindowState.Normal) ? Bounds : RestoreBounds;
      iWINDOWX = (short) rc.X;
      iWINDOWY = (short) rc.Y;
      // Size and maximized state are saved only for the resizable single-job layout, matching
      // SetWindowPosition.
      if(FormBorderStyle == FormBorderStyle.Sizable) {
        bWINDOWMAX = (WindowState == FormWindowState.Maximized);
        iWINDOWW = (short) rc.Width;
        iWINDOWH = (short) rc.Height;
      }
    } // SaveWindowPosition()

    private void UpdatePointDensity(uint uiValue) {
      // Replaces the jobs' mixed or single value with the one typed, and marks it dirty so
      // BtnOK_Click writes it to every job.
      m_multiPointDensity.Clear();
      m_multiPointDensity.PushValue((int) uiValue);
      m_multiPointDensity.IsDirty = true;
    } // UpdatePointDensity()

    private unsafe void UpdateThresholdFilterThreshold(int iValue) {
      m_multiThreshold.Clear();
      m_multiThreshold.PushValue(iValue);
      m_multiThreshold.IsDirty = true;

      // The preview observer, when present, picks up the new threshold and the viewer is redrawn.
      if(m_thresholdObserver != null) {
        m_thresholdObserver->setThreshold(iValue);
        UpdateViewer();
      }
    } // UpdateThresholdFilterThreshold()

  } // DespeckleOptionsDlg
} // namespace Kepler
