/*
 * Runs the Tools menu commands and the preview pane for the job list. Area of interest and colour
 * balance change the selected jobs, then mark the project and the preview dirty and refresh the
 * properties. The preview pane keeps the source image in m_previewImage and rebuilds images only
 * while m_bPreviewImageDirty or m_bEncodePreviewImageDirty is set. CleanUpPreviewer sets both
 * flags, and RefreshPreviewTab reads the source again and then calls RefreshEncodePreviewImage.
 * bIgnoreHandlers is raised while code sets control state itself, so the change handlers skip
 * those changes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using GeoEngineCLR;

namespace Kepler
{
    /// <summary>
    /// The image tools of the Tools menu (area of interest, colour balance, despeckling) and the
    /// preview pane.
    /// </summary>
    public partial class Form1
    {
        public virtual unsafe void MenuAreaOfInterest_Click(object sender, System.EventArgs e)
        {
            bool bDirty = false;

            // bDirty is written through its address, which is why the method is unsafe. A failed
            // status, or a run that leaves bDirty false, changes nothing in the project, preview
            // or properties.
            if (jobs.DoAreaOfInterest(&bDirty) == StatusENUM.GX_OK && bDirty)
            {
                using (new KeplerWaitCursor())
                {
                    SetDirty(true);
                    SetPreviewStateDirty(true, true);
                    // The output image properties of the selected jobs are recomputed before
                    // RefreshProperties, so the panel shows the new values.
                    jobs.UpdateSelectedJobsOutputImageProps();
                    RefreshProperties();
                }
            }
        }

        /// <summary>
        /// The other jobs of the list are offered as sources to match the histograms to.
        /// </summary>
        public virtual void MenuColorBalance_Click(object sender, System.EventArgs e)
        {
            // Each job whose encode job is not in the selection is offered for matching; the cast
            // needs every listed job to be an EncodeSettings.
            List<MEncodeJob> selected = jobs.GetSelectedEncodeJobs();
            List<EncodeSettings> toMatch = new List<EncodeSettings>();
            foreach (IGxEncodeSettings job in jobs.GetAllJobs())
            {
                if (!selected.Contains(job.EncodeJob))
                    toMatch.Add((EncodeSettings)job);
            }

            using (ColorBalanceDlg dlg = new ColorBalanceDlg(selected))
            {
                dlg.SetJobsToMatch(toMatch);
                // Anything but OK returns before any job is touched.
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;

                using (new KeplerWaitCursor())
                {
                    // The jobs as edited in the dialog replace the selected jobs.
                    jobs.UpdateSelectedJobCollection(dlg.Jobs);
                    SetDirty(true);
                    SetPreviewStateDirty(true, true);
                    RefreshProperties();
                }
            }
        }

        /// <summary>
        /// Tags: 0 zoom in, 1 zoom out, 2 pan, 3 home, 4 smooth zoom. The band selector button
        /// shows or hides the floating band selector.
        /// </summary>
        private void SparkleToolbar_ButtonClick(object sender, System.EventArgs e)
        {
            ToolStripButton button = sender as ToolStripButton;
            // Clicks are ignored without a previewer, from a sender that is not a ToolStripButton,
            // or from a hidden or disabled button.
            if (m_pPreviewer == null || button == null || !button.Visible || !button.Enabled)
                return;

            if (button == SparkleBandSelectorButton)
            {
                // Each handler is created on the first click and reused later, so only one
                // delegate of each kind exists.
                if (m_applyDisplayPropsHandler == null)
                    m_applyDisplayPropsHandler = new ApplyDisplayPropsHandler(ApplyDisplayProps);
                if (m_bandSelectorClosedHandler == null)
                    m_bandSelectorClosedHandler = new BandSelectorClosedHandler(BandSelectorClosed);
                if (m_deactivateHandler == null)
                    m_deactivateHandler = new FloatingWindowDeactivateHandler(Form1_Deactivate);
                // The button's checked state decides whether the band selector is shown or hidden.
                ShowBandSelector(SparkleBandSelectorButton.Checked);
                return;
            }
            if (button == SparkleImagePropsButton)
            {
                m_pPreviewer.onImagePropsMsg();
                return;
            }

            // Convert.ToInt32 turns a null Tag into 0, so such a button acts as zoom in.
            int iTag = Convert.ToInt32(button.Tag);
            // Home resets the view without being a mode, so it leaves the mode buttons' checks as
            // they are.
            if (iTag == 3)
            {
                using (new KeplerWaitCursor())
                {
                    m_pPreviewer.onHomeMsg();
                    m_pPreviewer.UpdateViewer();
                    UpdatePreviewControls();
                }
                return;
            }

            // At most one mode button stays checked; tag 2, for example, checks pan and clears the
            // other three. A tag outside 0 to 4 clears all four and only updates the viewer.
            SparkleZoomInButton.Checked = (iTag == 0);
            SparkleZoomOutButton.Checked = (iTag == 1);
            SparklePanButton.Checked = (iTag == 2);
            SparkleSmoothZoomButton.Checked = (iTag == 4);
            switch (iTag)
            {
                case 0:
                    m_pPreviewer.onZoomInMsg();
                    break;
                case 1:
                    m_pPreviewer.onZoomOutMsg();
                    break;
                case 2:
                    m_pPreviewer.onPanMsg();
                    break;
                case 4:
                    m_pPreviewer.onZoomMsg();
                    break;
            }
            m_pPreviewer.UpdateViewer();
        }

        /// <summary>
        /// Checked shows the job encoded with its options; unchecked shows the source again.
        /// </summary>
        private unsafe void ChkEncodePreview_CheckedChanged(object sender, System.EventArgs e)
        {
            // Set when the check box is changed in code, as below, so reverting it does not run
            // this handler again.
            if (bIgnoreHandlers)
                return;

            if (IsEncodePreviewActive())
            {
                // Forcing the flag makes RefreshEncodePreviewImage encode, since it returns 0 at
                // once when the flag is clear.
                m_bEncodePreviewImageDirty = true;
                uint status = RefreshEncodePreviewImage();
                if (status != 0)
                {
                    ShowErrorMessage(string.Format("{0}\n\n{1}", Strings.GetString("ERROR_CREATING_PREVIEW"), new string(Module1.getRawStatusString(status))));
                    // Unchecking reverts the box to the source view without re-entering this
                    // handler.
                    bIgnoreHandlers = true;
                    ChkEncodePreview.Checked = false;
                    bIgnoreHandlers = false;
                }
            }
            else if (m_previewImage != null)
            {
                // The kept source image is shown again without being read anew.
                m_pPreviewer.SetImage(m_previewImage);
                m_pPreviewer.UpdateViewer();
            }

            // The band selector is reset for the selected job, whichever image is now shown.
            ResetBandSelector(jobs.GetSelectedJob());
            UpdatePreviewControls();
        }

        /// <summary>
        /// Shows the single selected raster job in the preview pane, reading its image again when
        /// the preview is out of date. Anything else empties the pane.
        /// </summary>
        public unsafe void RefreshPreviewTab()
        {
            if (m_pPreviewer == null || jobs == null)
                return;

            // Only a selection of exactly one job is previewed; no selection or several give null
            // and empty the pane.
            EncodeSettings job = (currentSelection != null && currentSelection.iSelectedJobs == 1) ? jobs.GetSelectedJob() : null;
            MRasterSource source = (job != null && job.EncodeJob != null) ? job.EncodeJob.RasterSource : null;
            if (source == null)
            {
                if (m_pPreviewer.HasContent())
                    ResetPreviewer();
                return;
            }

            SetCurrentPreviewSettings(job);

            // The source is read again when flagged dirty or when the pane has nothing to show.
            if (m_bPreviewImageDirty || !m_pPreviewer.HasContent())
            {
                using (new KeplerWaitCursor())
                {
                    SetStatusMessage(Strings.GetString("SB_GENERATE_PREVIEW"));
                    // CleanUpPreviewer sets both flags; the next line clears only the source flag,
                    // so an active encode preview is rebuilt further down.
                    CleanUpPreviewer(false);
                    m_previewImage = source.createPreviewerModel(MDataSource.FlagsType.FLAGS_MASK);
                    m_bPreviewImageDirty = false;
                    // A null model or a nonzero SetImage status disables the preview controls and
                    // stops before the encode preview and the toolbar setup.
                    if (m_previewImage == null || m_pPreviewer.SetImage(m_previewImage) != 0)
                    {
                        m_previewImage = null;
                        DisablePreviewControls();
                        ClearStatusMessage();
                        return;
                    }
                    SetPreviewDisplayBandMap(job.GetSourceDisplayProps(), false);
                    m_pPreviewer.UpdateViewer();
                    ClearStatusMessage();
                }
            }

            // Here an encode failure is only reported; the check box stays checked, unlike in
            // ChkEncodePreview_CheckedChanged.
            if (IsEncodePreviewActive() && m_bEncodePreviewImageDirty)
            {
                uint status = RefreshEncodePreviewImage();
                if (status != 0)
                    ShowErrorMessage(string.Format("{0}\n\n{1}", Strings.GetString("ERROR_CREATING_PREVIEW"), new string(Module1.getRawStatusString(status))));
            }

            // The caller's flag is saved and restored, so these control changes fire no handler
            // and a nested call keeps its own setting.
            bool bIgnoreEntry = bIgnoreHandlers;
            bIgnoreHandlers = true;
            SparkleZoomInButton.Enabled = true;
            SparkleZoomOutButton.Enabled = true;
            SparkleSmoothZoomButton.Enabled = true;
            SparklePanButton.Enabled = true;
            SparkleHomeButton.Enabled = true;
            SparkleBandSelectorButton.Enabled = true;
            SliderPreviewScale.Enabled = true;
            // The slider gets 13 positions, from -4 to 8 in steps of one.
            SliderPreviewScale.Minimum = -4;
            SliderPreviewScale.Maximum = 8;
            SliderPreviewScale.TickFrequency = 1;
            bIgnoreHandlers = bIgnoreEntry;

            ResetBandSelector(job);
            UpdatePreviewControls();
        }

        /// <summary>
        /// Encodes a copy of the selected job with its options into the preview file and shows
        /// the result. Returns 0, or the status of the step that failed.
        /// </summary>
        public unsafe uint RefreshEncodePreviewImage()
        {
            EncodeSettings job = jobs.GetSelectedJob();
            // With nothing to do (flag clear or no selected job) the method reports success, 0.
            if (!m_bEncodePreviewImageDirty || job == null || job.EncodeJob == null)
                return 0;

            uint status = 0;
            using (new KeplerWaitCursor())
            {
                SetStatusMessage(Strings.GetString("SB_GENERATE_PREVIEW"));

                // The copy takes the preview file name, leaving the job's own output file
                // unchanged.
                MEncodeJob previewJob = job.EncodeJob.copy();
                previewJob.OutputFileName = Module1.BuildPreviewFileName(job.getOutputFormat());
                RunningJobState state = new RunningJobState();
                previewJob.Encode(state);

                MRasterSource output = null;
                // The output is opened only when the encode completed; any other state leaves it
                // null.
                if (state.Status == RunningJobState.StatusType.Completed)
                    output = MDataSource.create(previewJob.OutputFileName, MDataSource.FileFormat.Unknown) as MRasterSource;
                MPreviewerImageStageManager preview = (output != null) ? output.createPreviewerModel(MDataSource.FlagsType.FLAGS_MASK) : null;

                if (preview == null)
                {
                    // Status 1 covers a failed encode, an output that is not a raster source, and
                    // a missing preview model.
                    status = 1;
                }
                else
                {
                    // A nonzero SetImage status is returned as it is; the band map and viewer
                    // update only on 0.
                    status = m_pPreviewer.SetImage(preview);
                    if (status == 0)
                    {
                        SetPreviewDisplayBandMap(job.GetPreviewDisplayProps(), false);
                        m_pPreviewer.UpdateViewer();
                    }
                }

                // The flag is cleared even after a failure, so another attempt needs the flag set
                // again, as the check box handler and CleanUpPreviewer do.
                m_bEncodePreviewImageDirty = false;
                ClearStatusMessage();
            }
            return status;
        }

        /// <summary>
        /// Empties the preview pane and drops the images it showed; the next refresh reads them
        /// again.
        /// </summary>
        private unsafe void CleanUpPreviewer([MarshalAs(UnmanagedType.U1)] bool bUpdate)
        {
            if (m_pPreviewer != null)
                m_pPreviewer.SetNullImage(bUpdate);

            m_previewImage = null;
            if (m_pEncodePreviewImage != null)
            {
                // The native encode preview is freed and the field nulled, so a second cleanup
                // does not free it again.
                Module1.delete(m_pEncodePreviewImage, 8uL);
                m_pEncodePreviewImage = null;
            }
            // Both flags are set so that the next RefreshPreviewTab reads the source again and
            // rebuilds an active encode preview.
            m_bPreviewImageDirty = true;
            m_bEncodePreviewImageDirty = true;
        }

        /// <summary>
        /// The despeckling menu item and toolbar button are checked while every selected job
        /// despeckles its output.
        /// </summary>
        private void RefreshDespecklingControls()
        {
            bool bDespeckling = false;

            if (jobs != null)
            {
                List<MEncodeJob> selected = jobs.GetSelectedEncodeJobs();
                // An empty selection leaves the controls unchecked.
                bDespeckling = (selected.Count > 0);
                foreach (MEncodeJob job in selected)
                {
                    MEncodeProps props = job.DataSink as MEncodeProps;
                    MDespecklingParams despeckle = (props != null) ? props.Despeckling : null;
                    // One job without MEncodeProps, without despeckling parameters or with format
                    // NONE unchecks both controls. With two selected jobs where only the second is
                    // NONE, the result is false.
                    if (despeckle == null || despeckle.Format == MDespecklingParams.DespecklingFormat.NONE)
                    {
                        bDespeckling = false;
                        break;
                    }
                }
            }

            MenuDespecklingOptions.Checked = bDespeckling;
            ToolbarDespeckle.Checked = bDespeckling;
        }

        /// <summary>
        /// Despeckling applies to selected raster jobs that write MrSID Generation 4 (alpha band
        /// output) or are despeckle jobs, none of them queued or running.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private bool EnableDespeckle()
        {
            SelectionProperties selection = currentSelection;
            // No selection data, a queued job or an empty selection disables despeckling.
            if (selection == null || selection.bHasQueuedJobs || selection.iSelectedJobs == 0)
                return false;

            // Any selected LiDAR job disables despeckling.
            if (jobs.AreLidarJobsSelected())
                return false;

            // The selection must pass one of these two SelectionProperties checks.
            return selection.HasOnlyMG4Jobs() || selection.HasOnlyDespeckleJobs();
        }
    }
}
