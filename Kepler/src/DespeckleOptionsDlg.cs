using gxcommon_wpf;
using GeoEngineCLR;
using TelveLix;
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;

namespace Kepler {
  public partial class DespeckleOptionsDlg : Form {

    // The original and decimated jobs: m_jobs[0] is the original; m_jobs[1] is decimated.

    public List<MEncodeJob> Jobs {
      // Empty only when m_jobs holds one job; with more than one, Load shrinks the dialog to hide
      // the preview and fixes its size.
      get {
        return m_jobs;
      }
    }

    List<MEncodeJob> m_jobs;
    /// <summary>
    /// Each set's IsDirty marks a value the user changed; toggling the checkbox replaces all stored
    /// states with one value.
    /// </summary>
    MultiStateSet<bool> m_multiIsDespeckling;
    MultiStateSet<PixelDataTypeENUM> m_multiDataType;
    MultiStateSet<double> m_multiThreshold;
    MultiStateSet<int> m_multiPointDensity;

    // State of User Interface 
    bool m_bIgnoreChange = false;
    // Range of values permitted for threshold
    double m_dMinThreshold;
    /// <summary>
    /// Threshold limits kept beside the slider; slider setters clamp to its own Minimum and
    /// Maximum.
    /// </summary>
    double m_dMaxThreshold;
    // Panel for presenting the preview panel
    SingleImagePreviewPanel m_pViewer = null;
    private unsafe LTIImageStage* m_pImageStage = null;
    private unsafe ThresholdObserver* m_thresholdObserver = null;

  } // DespeckleOptionsDlg
} // namespace Kepler
