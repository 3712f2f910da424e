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
    public delegate void BrightnessSliderChangedHandler();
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
