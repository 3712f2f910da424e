using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GeoEngineCLR;
using gxcommon_wpf;

namespace Kepler
{
    /// <summary>
    /// The checks run before jobs are queued for encoding, and the encode of one queued job.
    /// </summary>
    public static partial class Globals
    {
        /// <summary>
        /// Largest image segment an uncompressed NITF output gets (1 GB); a bigger one is written
        /// JPEG 2000 compressed (NITF C8).
        /// </summary>
        public static long lNITF_MAX_SEGMENT_SIZE = 1L << 30;

        /// <summary>
        /// Largest raster an MG2 encode writes in one overview level (2 GB).
        /// </summary>
        public static long lMG2_MAX_OUTPUT_SIZE = (1L << 31) - 1;

        /// <summary>
        /// Uncompressed NITF jobs whose single image segment would reach the NITF limit are
        /// switched to NITF C8, and the user is told which. Never stops the encode.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public static bool CheckNITFSegmentSize(List<IGxEncodeSettings> encodeJobs)
        {
            string stJobs = "";
            foreach (IGxEncodeSettings iJob in encodeJobs)
            {
                EncodeSettings job = (EncodeSettings)iJob;
                MEncodeProps props = job.EncodeJob.DataSink as MEncodeProps;
                // The output is one image segment holding the whole image.
                if (props == null || job.getOutputFormat() != TelveLix.EncodeProps.OutputFormatENUM.OutputFormat_NITF
                    || GetOutputImageSize(job) < lNITF_MAX_SEGMENT_SIZE)
                    continue;
                props.OutputFormat = OutputFormatENUM.OutputFormat_NITFJP2;
                stJobs += "\n" + job.stDisplayName;
            }
            if (stJobs.Length > 0)
                ShowMessageBox(Strings.GetString("WARNING_NITF_SEGMENT_SIZE") + "\n" + stJobs, Strings.GetString("MSGBOX_TITLE"),
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            return true;
        }

        /// <summary>
        /// An MG2 job whose output raster exceeds the MG2 limit stops the encode with an error
        /// naming the job.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public static bool CheckMG2OutputSize(List<IGxEncodeSettings> encodeJobs)
        {
            foreach (IGxEncodeSettings iJob in encodeJobs)
            {
                EncodeSettings job = (EncodeSettings)iJob;
                if (job.getOutputFormat() == TelveLix.EncodeProps.OutputFormatENUM.OutputFormat_MG2 &&
                    GetOutputImageSize(job) > lMG2_MAX_OUTPUT_SIZE)
                {
                    ShowErrorMessage(string.Format("{0}\n\n{1}", Strings.GetString("ERROR_MG2_OUTPUT_SIZE"), job.stDisplayName));
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A job that publishes to an Express Server needs a user and password; they are asked
        /// for when missing. Cancelling the request stops the encode.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public static bool CheckExpressServerCredentials(List<IGxEncodeSettings> encodeJobs)
        {
            foreach (IGxEncodeSettings iJob in encodeJobs)
            {
                EncodeSettings job = (EncodeSettings)iJob;
                if (!IsPublishJob(job) || job.pExpressServerCredentials.AreCredentialsSet())
                    continue;
                using (AuthenticationDlg dlg = new AuthenticationDlg(job.stDisplayName, job.pExpressServerCredentials.stUser, job.pExpressServerCredentials.stPassword))
                {
                    if (dlg.ShowDialog() != DialogResult.OK)
                        return false;
                    job.pExpressServerCredentials.stUser = dlg.GetUser();
                    job.pExpressServerCredentials.stPassword = dlg.GetPassword();
                }
            }
            return true;
        }

        /// <summary>
        /// An Express Server takes MrSID Generation 4 images and point clouds, LAS and LAZ; a job
        /// publishing anything else, or one output file per polygon, stops the encode.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public static bool CheckPublishingRules(List<IGxEncodeSettings> encodeJobs)
        {
            foreach (IGxEncodeSettings iJob in encodeJobs)
            {
                EncodeSettings job = (EncodeSettings)iJob;
                if (!IsPublishJob(job))
                    continue;
                TelveLix.EncodeProps.OutputFormatENUM eiFormat = job.getOutputFormat();
                if (job.IsMultiCropOutput ||
                    (eiFormat != TelveLix.EncodeProps.OutputFormatENUM.OutputFormat_MG4R &&
                     eiFormat != TelveLix.EncodeProps.OutputFormatENUM.OutputFormat_MG4L &&
                     eiFormat != TelveLix.EncodeProps.OutputFormatENUM.OutputFormat_LAS &&
                     eiFormat != TelveLix.EncodeProps.OutputFormatENUM.OutputFormat_LAZ))
                {
                    ShowErrorMessage(string.Format("{0}\n\n{1}", Strings.GetString("ERROR_PUBLISHING_RULES"), job.stDisplayName));
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Output with an alpha band can be previewed only as the full image; the user is told so
        /// once. Never stops the encode.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public static bool CheckAlphaBandOutput(List<IGxEncodeSettings> encodeJobs)
        {
            foreach (IGxEncodeSettings iJob in encodeJobs)
            {
                EncodeSettings job = (EncodeSettings)iJob;
                MRasterSource raster = job.EncodeJob.RasterSource;
                if (raster == null)
                    continue;
                MultiPixelParams pixel = new MultiPixelParams(new MEncodeJob[] { job.EncodeJob });
                bool bAlpha = pixel.AlphaBandSource == MPixelParams.AlphaSource.AS_USE_NO_DATA_PIXEL;
                using (MImageProps image = raster.OutputImageProps)
                {
                    if (image != null && image.NumBands > image.NumBandsWithoutAlpha)
                        bAlpha = true;
                }
                if (bAlpha && !pixel.RemoveAlphaBand)
                {
                    ShowMessageBox(Strings.GetString("INFO_ALPHA_BAND_PREVIEW"), Strings.GetString("MSGBOX_TITLE"),
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    break;
                }
            }
            return true;
        }

        /// <summary>
        /// Each job is charged its uncompressed image size in KB on the licence cartridge. Without
        /// an unlimited licence the cartridge must hold enough units for all the jobs, otherwise
        /// nothing is encoded.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public static bool CheckForAvailableUnits(List<IGxEncodeSettings> encodeJobs, JobListWrapper jobs, DataCartridge cartridge)
        {
            long lRequired = 0;
            foreach (IGxEncodeSettings iJob in encodeJobs)
            {
                EncodeSettings job = (EncodeSettings)iJob;
                job.iEncodeCharge = (job.GetColorSpaceAdjustedImageSize() + 1023) / 1024;
                lRequired += job.iEncodeCharge;
            }
            if (SecurityCheck.IsUnlimited())
                return true;

            long lAvailable = (cartridge != null && cartridge.IsInitialized()) ? cartridge.GetAvailableUnits() : 0;
            if (cartridge == null || !cartridge.IsInitialized() || lAvailable < lRequired)
            {
                ShowErrorMessage(string.Format(Strings.GetString("ERROR_NO_AVAILABLE_UNITS"), lRequired, lAvailable));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Fills in what the job takes from the preferences: the temporary folder and, when the
        /// job names no output file, one in the preferred output folder.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public static bool CopyGlobalProps(ref EncodeSettings job, ref string stError)
        {
            if (job == null || job.EncodeJob == null)
            {
                stError = Strings.GetString("ERROR_INVALID_JOB");
                return false;
            }
            if (PREFS.IsTempDirSet())
                job.EncodeJob.TemporaryDirectory = PREFS.stTempDir;
            if (string.IsNullOrEmpty(job.getOutputFile()))
            {
                string stFolder = string.IsNullOrEmpty(job.stOutputDirectory) ? PREFS.stOutputDir : job.stOutputDirectory;
                job.setOutputFile(Module1.GetOutputFileName(Strings.AssembleFileName(stFolder, job.stDisplayName, null), job.getOutputFormat()));
            }
            return true;
        }

        /// <summary>
        /// Encodes a queued job on the queue's thread; the queue reads the job's final status.
        /// </summary>
        public static void EncodeJob(QueuedJob queuedJob)
        {
            EncodeSettings settings = (EncodeSettings)queuedJob.Node.Settings;
            settings.setNThreads(queuedJob.NumThreads);
            queuedJob.Status = EncodeJob(settings, queuedJob.RunningState, GetEncodeLog());
        }

        /// <summary>
        /// Runs the engine's encode of the job with its progress, pause and cancel in state, and
        /// writes the session log: the job and its input first, then the output and times, the
        /// cancel or the error. Returns Completed, Canceled or Failed.
        /// </summary>
        public static unsafe RunningJobState.StatusType EncodeJob(EncodeSettings settings, RunningJobState state, LogFileText log)
        {
            DateTime dtStart = DateTime.Now;
            if (log != null)
            {
                log.BeginSession(ref settings, &dtStart);
                log.InputProperties(ref settings);
                log.ReprojectionProperties(ref settings);
            }

            state.Status = RunningJobState.StatusType.Running;
            try
            {
                settings.EncodeJob.Encode(state);
            }
            catch (Exception e)
            {
                state.Message = e.Message;
                state.Status = RunningJobState.StatusType.Failed;
            }
            DateTime dtEnd = DateTime.Now;

            if (state.Status != RunningJobState.StatusType.Completed && state.Status != RunningJobState.StatusType.Canceled)
                state.Status = RunningJobState.StatusType.Failed;
            if (log != null)
            {
                if (state.Status == RunningJobState.StatusType.Completed)
                {
                    log.OutputProperties(ref settings);
                    log.TimeResults(settings.iJobID, &dtStart, &dtEnd);
                }
                else if (state.Status == RunningJobState.StatusType.Canceled)
                {
                    log.ProcessCancelled(settings.iJobID, settings.stDisplayName);
                }
                else
                {
                    if (!string.IsNullOrEmpty(state.Message))
                        log.ErrorMessage(settings.iJobID, state.Message);
                    log.FileNotEncoded(settings.iJobID);
                }
                log.NewLine(settings.iJobID);
            }
            return state.Status;
        }

        /// <summary>
        /// The session log of the main window, or null while logging is off.
        /// </summary>
        private static LogFileText GetEncodeLog()
        {
            Form1 form = GetForm1();
            EncodeResults results = (form != null) ? form.GetEncodeResults() : null;
            return (results != null && results.GetEnableLogging()) ? results.logFile : null;
        }

        /// <summary>
        /// Whether the job publishes its output to an Express Server.
        /// </summary>
        private static bool IsPublishJob(EncodeSettings job)
        {
            MultiExpressServerParams publish = new MultiExpressServerParams();
            publish.Setup(new MEncodeJob[] { job.EncodeJob });
            return publish.Publish;
        }

        /// <summary>
        /// Bytes of the job's output raster: the input image scaled by the output magnification.
        /// </summary>
        private static long GetOutputImageSize(EncodeSettings job)
        {
            double dSize = job.GetColorSpaceAdjustedImageSize();
            MEncodeProps props = job.EncodeJob.DataSink as MEncodeProps;
            if (props != null && props.ScalingParams != null && props.ScalingParams.Mag > 0)
                dSize *= props.ScalingParams.Mag * props.ScalingParams.Mag;
            return (long)dSize;
        }
    }
}
