using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GeoEngineCLR;
using TelveLix.LidarAppSupport;

internal delegate void SetProgressCallback(float fPercent);

internal delegate void SetCurrentJobNameCallback(string stName);

internal delegate void SetAllJobsRangeCallback(int iNumJobs);

internal delegate void SetAllJobsProgressCallback(int iJobNumber);

internal delegate void WriteLineToOutputPaneCallback(int iJobID, string stMsg, string stStatus);

internal delegate void SetStatusMessageCallback(string stMsg);

internal delegate System.Windows.Forms.DialogResult ShowMessageBoxCallback(string message, string title, System.Windows.Forms.MessageBoxButtons buttons, System.Windows.Forms.MessageBoxIcon icon);

/// <summary>
/// The U1 return marshals the bool as a single byte, so a native caller reading a one-byte bool
/// gets the right value; the default four-byte Win32 BOOL would not match.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
internal delegate bool ShowSaveFileDlgCallback(string title, string initialDirectory, string extension, string filter, ref string fileName);

internal delegate void SetCurrentPublishJobProgressCallback(float fPercentDone);

internal delegate void ProcessCompleteCallback(uint status);

internal delegate void PublishFinishedCallback();

internal delegate void RefreshPropertiesCallback();

internal delegate void SetWindowTitleCallback();

public delegate List<IGxEncodeSettings> GetAllJobsCallback();

internal delegate Kepler.StatusENUM ShowLidarEncodeOptionsDialogDelegate(ILidarEncodeMultiState lidarMultiState, ILidarTextMultiState textMultiState);

/// <summary>
/// Each U1 bool parameter is marshalled as one byte; a native side that passes a one-byte bool
/// needs this to read the flag correctly.
/// </summary>
internal delegate void OnViewerDecodeCallback([MarshalAs(UnmanagedType.U1)] bool bDecoding);

internal delegate void OnViewerSetSceneCallback(double dMag);

internal delegate void OnViewerOverlayDownloadCallback([MarshalAs(UnmanagedType.U1)] bool bDownloading);

internal delegate void OnViewerOverlayDecodeCallback([MarshalAs(UnmanagedType.U1)] bool bDecoding);

internal delegate void OnViewerOverlayMouseEnterCallback();

internal delegate void OnViewerOverlayMouseLeaveCallback();

internal delegate void OnViewerOverlayDownloadErrorCallback(uint status);

internal delegate void OnViewerOverlayDecodeErrorCallback(uint status);

internal delegate void OnViewerOverlaySetSceneCallback(double dMag);

internal delegate void OnViewerOverlayMouseMoveCallback(int mouseX, int mouseY, double geoX, double geoY);

internal delegate void OnViewerOverlayMouseDownCallback(int mouseX, int mouseY, double geoX, double geoY);

/// <summary>
/// Unlike the other overlay mouse callbacks, the first two arguments are named viewer coordinates;
/// geoX and geoY carry the matching map position.
/// </summary>
internal delegate void OnViewerOverlayMouseDragCallback(int viewerX, int viewerY, double geoX, double geoY);

/// <summary>
/// Only the mouse-up and mouse-wheel callbacks carry a flags word.
/// </summary>
internal delegate void OnViewerOverlayMouseUpCallback(int mouseX, int mouseY, double geoX, double geoY, uint flags);

/// <summary>
/// Returns a one-byte bool to the native caller.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
internal delegate bool OnViewerOverlayMouseWheelCallback(int mouseX, int mouseY, double geoX, double geoY, uint flags);

namespace Kepler
{
    public enum ExpressServerItemENUM
    {
        /// <summary>
        /// Zero is the default value of the enum, so an unset field reads as None.
        /// </summary>
        None = 0,
        Catalog = 1,
        Directory = 2,
        Image = 3,
        Document = 4
    }
}

namespace Kepler
{
    public delegate void ApplyDisplayPropsHandler();
}

namespace Kepler
{
    public enum EnableTabsENUM
    {
        None = 0,
        Hide = 1,
        Show = 2,
        Enable = 3,
        Disable = 4,
        /// <summary>
        /// MAX is a count marker, one past the last state.
        /// </summary>
        MAX = 5
    }
}

namespace Kepler
{
    public delegate void BandSelectorClosedHandler();
}

namespace Kepler
{
    public delegate void FloatingWindowDeactivateHandler(object sender, EventArgs e);
}

namespace Kepler
{
    public delegate void BrightnessChangedHandler(int iDelta);
}

namespace Kepler
{
    public delegate void HistogramSliderChangedHandler(SliderSelectionENUM eiSlider);
}

namespace Kepler
{
    public delegate void HistogramChangedHandler(SliderSelectionENUM eiSlider);
}

namespace Kepler
{
    /// <summary>
    /// The colour space chosen for a job's output; INVALID marks no selection.
    /// </summary>
    public enum TargetColorSpaceENUM
    {
        INVALID = -1,
        SAMEASSOURCE = 0,
        GRAYSCALE = 1,
        RGB = 2,
        CMYK = 3,
        MULTISPECTRAL = 4
    }
}

namespace Kepler
{
    public enum ColorSpaceModifierENUM
    {
        NONE = 0
    }
}

namespace Kepler
{
    /// <summary>
    /// How colour balancing matches histograms: to each other over the entire image, to a tile, to
    /// a file, to another job or over an area; the choice made in ColorBalanceDlg is stored in the
    /// job and logged by name.
    /// </summary>
    public enum HistogramMatchENUM
    {
        UNDEFINED = -1,
        NONE = 0,
        HISTOGRAMMATCH_EACHOTHER = 1,
        HISTOGRAMMATCH_TOTILE = 2,
        HISTOGRAMMATCH_TOFILE = 3,
        HISTOGRAMMATCH_PREMODE = 4,
        HISTOGRAMMATCH_TILT = 5,
        HISTOGRAM_MATCH_JOB = 6,
        HISTOGRAM_MATCH_AREA = 7
    }
}

namespace Kepler
{
    /// <summary>
    /// The band whose histogram is shown; HISTOGRAM_BAND_NONE when no band is selected.
    /// </summary>
    public enum HistogramSelectENUM
    {
        HISTOGRAM_BAND_NONE = -1
    }
}

namespace Kepler
{
    /// <summary>
    /// The slider of a histogram control being dragged, if any.
    /// </summary>
    public enum SliderSelectionENUM
    {
        None = 0,
        Min = 1,
        Mid = 2,
        Max = 3
    }
}

namespace Kepler
{
    public enum LogTypeENUM
    {
        Encode = 0,
        Publish = 1
    }
}

namespace Kepler
{
    public enum PreviewStateENUM
    {
        None = 0
    }
}

namespace Kepler
{
    public enum MetadataTemplateBrowserModeENUM
    {
        Load = 0,
        Save = 1,
        Delete = 2
    }
}

namespace Kepler
{
    /// <summary>
    /// The main toolbar's buttons. Each button's Tag holds its value as text, and untagged items
    /// read as 0, so no button has 0.
    /// </summary>
    public enum ButtonE
    {
        BUTTON_OPEN_PROJECT = 1,
        BUTTON_SAVE_PROJECT = 2,
        BUTTON_ADDIMAGE = 3,
        BUTTON_ADDMOSAIC = 4,
        BUTTON_ADDUPDATE = 5,
        BUTTON_ADDOPTIMIZE = 6,
        BUTTON_CROP = 7,
        BUTTON_AOI = 8,
        BUTTON_COLORBALANCE = 9,
        BUTTON_REPROJECT = 10,
        BUTTON_EDIT = 11,
        BUTTON_DESPECKLE = 12
    }
}

namespace Kepler
{
    /// <summary>
    /// What an encode does when its output file exists: not set, pick a unique name, overwrite
    /// or ask.
    /// </summary>
    public enum FileGenerationENUM
    {
        SID_FILE_GEN_ILLEGAL = 0,
        SID_FILE_GEN_UNIQUE_FILE_NAME = 1,
        SID_FILE_GEN_OVERWRITE = 2,
        SID_FILE_GEN_PROMPT = 3
    }
}

namespace Kepler
{
    public enum StreamModelENUM
    {
        SM_NOT_REQ = 0,
        SM_32_BIT = 1,
        SM_64_BIT = 2,
        SM_BESTGUESS = 3
    }
}

namespace Kepler
{
    public enum PipeFilterENUM
    {
        PF_NOT_REQ = 0,
        PF_ONEPASS = 1,
        PF_TWOPASS = 2
    }
}

namespace Kepler
{
    /// <summary>
    /// The product edition the program runs as.
    /// </summary>
    public enum SKU
    {
        Trial = 0
    }
}
