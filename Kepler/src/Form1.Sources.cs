using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using GeoEngineCLR;

namespace Kepler
{
    public partial class Form1
    {
        #region AddSourceToJobList()
        /// <summary>
        /// Makes a job of the source, with the default sink for its kind and an output file named
        /// after the input, adds it to the job list and reads its properties. A single add selects
        /// the new job; bRefresh shows it and rebuilds the recent files menu.
        /// </summary>
        public virtual StatusENUM AddSourceToJobList(MDataSource src, [MarshalAs(UnmanagedType.U1)] bool bMultiple, [MarshalAs(UnmanagedType.U1)] bool bRefresh)
        {
            if (src == null)
                return StatusENUM.GX_ERROR;

            EncodeSettings settings = new EncodeSettings();
            string stError = "";
            string stInput = src.FirstPath;

            // The default output is MrSID generation 4, as for a new mosaic.
            settings.EncodeJob.DataSource = src;
            if (src.IsLidarInput)
            {
                settings.EncodeJob.DataSink = settings.CreateDefaultSink(OutputFormatENUM.OutputFormat_MG4L);
            }
            else
            {
                MEncodeProps sink = MEncodeProps.create();
                sink.OutputFormat = OutputFormatENUM.OutputFormat_MG4R;
                settings.EncodeJob.DataSink = sink;
            }
            settings.EncodeJob.JobName = project.GenerateJobName(stInput, TelveLix.EncodeProps.EncodeOperationENUM.ENCODE_OP_ENCODE);

            // The output goes to the preferred output folder, or beside the input, under the
            // input's name with the extension of the output format.
            string stFolder = Globals.PREFS.stOutputDir;
            if (string.IsNullOrEmpty(stFolder))
                stFolder = Strings.JustPath(stInput);
            settings.setOutputFile(Path.ChangeExtension(Path.Combine(stFolder, Path.GetFileName(stInput)),
                GxUtils.GetExtensionForOutputFormat(settings.EncodeJob.DataSink.Format)));

            StatusENUM eiResult = jobs.AddJobToList(ref settings, -1, !bMultiple);
            if (eiResult != StatusENUM.GX_OK)
                return eiResult;

            // A failed query is reported when the job is next shown, through
            // bShowQueryImageFailure.
            JobListWrapper.QueryImage(ref settings, ref stError);

            Globals.MRUMENU.AddRecentFile(stInput, bRefresh);
            SetDirty(true);

            if (bRefresh)
            {
                SetCurrentPreviewSettings(settings);
                RefreshProperties();
            }

            return StatusENUM.GX_OK;
        }
        #endregion    // AddSourceToJobList()

        private void MenuAddColorCompositeImage_Click(object sender, System.EventArgs e)
        {
            using (CompositeImageDlg dlg = new CompositeImageDlg())
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    this.Refresh();
                    AddSourceToJobList(dlg.GetRasterSource(), false, true);
                }
            }
        }
    }
}
