using System.Collections.Generic;
using System.Windows.Forms;
using GeoEngineCLR;
using gxcommon_wpf;

namespace Kepler
{
    /// <summary>
    /// The program's global services as the WPF parts reach them (IGxStaticMethods, through
    /// Form1.GetStaticMethods), and the copying of jobs that option dialogs edit.
    /// </summary>
    public class StaticMethods : IGxStaticMethods
    {
        private static StaticMethods m_singleton = new StaticMethods();

        public static IGxStaticMethods GetSingleton()
        {
            return m_singleton;
        }

        /// <summary>
        /// Copies of the jobs, so a dialog can edit them and the originals change only when it is
        /// accepted.
        /// </summary>
        public static List<MEncodeJob> DeepCopy(IEnumerable<MEncodeJob> jobs)
        {
            List<MEncodeJob> copies = new List<MEncodeJob>();
            foreach (MEncodeJob job in jobs)
                copies.Add(job.copy());
            return copies;
        }

        public DialogResult Globals_ShowMessageBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return Globals.ShowMessageBox(text, caption, buttons, icon);
        }

        public IGxClipboard Globals_GetClipboard()
        {
            return Globals.GetForm1().clipboard;
        }

        public IGxJobQueue Globals_GetJobQueue()
        {
            return Globals.JOBQUEUE;
        }

        public bool Globals_IsJobInQueue(int iJobID)
        {
            return Globals.JOBQUEUE.IsJobInQueue(iJobID);
        }

        public string Globals_PREFS_GetStOutputDir()
        {
            return Globals.PREFS.stOutputDir;
        }

        public void Globals_PREFS_RestoreDefaults()
        {
            Globals.PREFS.RestoreDefaults();
        }

        /// <summary>
        /// Adds a tile dropped on a mosaic job to the job's mosaic source; the job's image
        /// properties are then read again.
        /// </summary>
        public void KU_AddTileToMosaic(IGxEncodeSettings settings, TileNode tile)
        {
            MDataSource mosaic = settings.EncodeJob.DataSource;

            if (mosaic is MMosaicRasterSource)
                ((MMosaicRasterSource)mosaic).push((MRasterSource)tile.DataSource);
            else if (mosaic is MMosaicLidarSource)
                ((MMosaicLidarSource)mosaic).push((MLidarSource)tile.DataSource);

            settings.ResetImageQuery();
        }

        /// <summary>
        /// Replaces the tiles of the job's mosaic source with the given ones, in their order.
        /// </summary>
        public void KU_ReplaceTilesInMosaic(IGxEncodeSettings settings, TileNode[] tiles)
        {
            MDataSource mosaic = settings.EncodeJob.DataSource;

            if (mosaic is MMosaicRasterSource)
            {
                MMosaicRasterSource rasterMosaic = (MMosaicRasterSource)mosaic;
                rasterMosaic.clear();
                foreach (TileNode tile in tiles)
                    rasterMosaic.push((MRasterSource)tile.DataSource);
            }
            else if (mosaic is MMosaicLidarSource)
            {
                MMosaicLidarSource lidarMosaic = (MMosaicLidarSource)mosaic;
                lidarMosaic.clear();
                foreach (TileNode tile in tiles)
                    lidarMosaic.push((MLidarSource)tile.DataSource);
            }

            settings.ResetImageQuery();
        }
    }
}
