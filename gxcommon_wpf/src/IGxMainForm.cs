/*
 * Declares what the WPF windows and view models may ask of the main form: its menu actions,
 * encoding, adding files and mosaics to the job list, selection notices, option dialogs and the
 * last folder and filter used when adding images. AddFilesViewModel, for one, calls
 * AddFileToCurrentJobList once per file and reads the StatusENUM it returns.
 */
using System;
using System.Collections.Generic;
using GeoEngineCLR;
using Kepler;
using TelveLix.LidarAppSupport;

namespace gxcommon_wpf
{
    /// <summary>
    /// The main window as the WPF parts see it; implemented by the program's main form.
    /// </summary>
    public interface IGxMainForm
    {
        /// <summary>
        /// These take event-handler arguments, the same as a menu item's click.
        /// </summary>
        void MenuJobOptions_Click(object sender, EventArgs e);
        void MenuCut_Click(object sender, EventArgs e);
        void MenuCopy_Click(object sender, EventArgs e);
        void MenuPaste_Click(object sender, EventArgs e);
        void MenuSelectAll_Click(object sender, EventArgs e);
        void MenuRemove_Click(object sender, EventArgs e);
        void MenuAdvancedOptions_Click(object sender, EventArgs e);
        void MenuMetadata_Click(object sender, EventArgs e);
        void MenuMetadataLidar_Click(object sender, EventArgs e);
        void MenuTileOptions_Click(object sender, EventArgs e);
        void MenuNITFSegments_Click(object sender, EventArgs e);
        void MenuExportSettings_Click(object sender, EventArgs e);

        void Encode(bool bEncodeAll);
        void EncodeJob(QueuedJob job);
        void SetDirty(bool bDirty);
        void RefreshProperties();
        IntPtr GetHandle();
        IGxStaticMethods GetStaticMethods();
        GxJobTreeView GxJobTreeView { get; }

        /// <summary>
        /// A GX_ERROR for a file that exists is taken by AddFilesViewModel to mean an unreadable
        /// format, and it then shows its own message.
        /// </summary>
        StatusENUM AddFileToCurrentJobList(string stFile);
        StatusENUM AddFileJobs(IList<string> files);
        StatusENUM AddMosaicJob(IList<string> files);
        StatusENUM AddFilesToMosaic(IList<string> files);
        StatusENUM AddMosaicToJobList(MEncodeJob job, ref string error, OutputFormatENUM format);
        void UpdateMosaicFromJob(MEncodeJob job);

        void JobListSelectionChanged(MEncodeJob.Type eiJobType);
        void MosaicTileSelectionChanged();
        bool IsSingleMultiSegmentImageSelected();

        bool ShowEncodeOptionsDialog(JobCollection jobs, StartTab tab);
        bool ShowPerBandCompressionDialog(JobCollection jobs);
        StatusENUM ShowLidarEncodeOptionsDialog(ILidarEncodeMultiState lidarMultiState, ILidarTextMultiState textMultiState);

        string LastImageFolder { get; set; }
        int LastAddImageFilterIndex { get; set; }
    }
}
