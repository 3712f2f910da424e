using System;
using System.Collections;
using System.IO;

using GeoEngineCLR;

using gxcommon_wpf;

namespace Kepler {
    /// <summary>
    /// When implementing the IGxClipboard interface, users should bear in mind
    /// that the functions in this interface can be called when a project is
    /// closed or when a particular tab is not selected.  These functions have been made public so
    /// that software developers can exercise greater control in their 
    /// implementations.
    /// </summary>

    public class KeplerClipboard : IGxClipboard, IDisposable {
        /// <summary>
        /// This flag is static and shared by every instance. While it is false, the undo file is
        /// never written or deleted and EnableUndo always returns false.
        /// </summary>
        public static bool bImplementUndo = false;

        private JobListWrapper JobList;
        private KeplerProject Project;
        private ArrayList ClipboardItems;

        private static string stUNDO_FILENAME = "undo.dat";
        private bool m_bHaveUndo;

        public KeplerClipboard(ref JobListWrapper list, ref KeplerProject project) {
            JobList = list;
            Project = project;
            ClipboardItems = new ArrayList();

            ClipboardItems.Clear();
            m_bHaveUndo = false;
            // All instances use one fixed path, so this deletes any undo file already there.
            RemoveUndoFile();
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) {
            if (disposing) {
                ReleaseClipboard();
            }
        }

        private void ReleaseClipboard() {
            RemoveUndoFile();
            ClipboardItems.Clear();
        }

        public StatusENUM CutJobsToClipboard() {
            StatusENUM Status;

            //   013009 Save an undo file rather than cut jobs
            Status = SaveUndoFile();

            // Cut does not remove the selected jobs; it saves an undo copy of the project and then
            // copies. The save status is ignored, so the result is only the copy result.
            return CopyJobsToClipboard();
        }

        public StatusENUM CopyJobsToClipboard() {
            System.Collections.Generic.List<GeoEngineCLR.IGxEncodeSettings> ppJobSettings;
            JobListWrapper pJL;
            EncodeSettings pES = null;
            EncodeSettings pESSource;

            pJL = JobList;
            if (pJL == null) {
                return StatusENUM.GX_ERROR;
            }

            ppJobSettings = pJL.GetSelectedJobs();
            // The clipboard is emptied first, so an empty selection returns GX_ERROR and disables
            // paste.
            ClipboardItems.Clear();
            ClipboardItems.Capacity = ppJobSettings.Count;

            // Each job is cast to EncodeSettings, so a selected job of another IGxEncodeSettings
            // type throws here.
            foreach (EncodeSettings item in ppJobSettings) {
                pESSource = item;
                pES = new EncodeSettings();
                pESSource.CopyTo(ref pES);
                ClipboardItems.Add(pES);
            }

            return (ClipboardItems.Count > 0) ? StatusENUM.GX_OK : StatusENUM.GX_ERROR;
        }

        public StatusENUM PasteJobsFromClipboard() {
            if (JobList == null) return StatusENUM.GX_ERROR;

            if (ClipboardItems.Count == 0) {
                return StatusENUM.GX_ERROR;
            }

            // The undo copy is taken only after the checks pass. Its status is ignored, so a
            // failed save does not block the paste.
            SaveUndoFile();

            return (JobList.JobListPaste(ref ClipboardItems)) ? StatusENUM.GX_OK : StatusENUM.GX_ERROR;
        }

        public StatusENUM UndoClipboardOperation() {
            return bImplementUndo ? StatusENUM.GX_ERROR : StatusENUM.UNSUPPORTED_OPERATION;
        }


        /// <summary>
        /// Returns true if paste is enabled.  This will only occur when the clipboard
        /// is not empty.
        /// </summary>
        /// <returns> Returns true if paste is enabled.  </returns>

        public virtual bool EnablePaste() {
            return ClipboardItems.Count > 0;
        }

        public bool EnableUndo() {
            string stUndoFile = Strings.AssembleFileName
                (GxUtils.GetGeoAppDir(),
                stUNDO_FILENAME,
                null);

            // The file check covers an undo file removed since it was saved.
            return (bImplementUndo && m_bHaveUndo && File.Exists(stUndoFile));
        }

        public void ClearClipboard() {
            ClipboardItems.Clear();
            RemoveUndoFile();
            m_bHaveUndo = false;
        }

        private string GetUndoFileName() {
            return Strings.AssembleFileName
                (GxUtils.GetGeoAppDir(),
                stUNDO_FILENAME,
                null);
        }

        private StatusENUM SaveUndoFile() {
            string stUndoFile;
            StatusENUM Status;

            if (!bImplementUndo) return StatusENUM.UNSUPPORTED_OPERATION;
            if (Project == null) return StatusENUM.GX_ERROR;

            stUndoFile = Strings.AssembleFileName
                (GxUtils.GetGeoAppDir(),
                stUNDO_FILENAME,
                null);

            Status = Project.SaveCopyOfProject(stUndoFile);

            // A failed save clears the flag, so an older undo file is not offered.
            if (Status == StatusENUM.GX_OK) m_bHaveUndo = true;
            else m_bHaveUndo = false;

            return Status;
        }

        /// <summary>
        /// Deletes the undo file.
        /// </summary>
        private StatusENUM RemoveUndoFile() {
            StatusENUM Status = StatusENUM.GX_OK;
            string stUndoFile;
            Exception eReturn = null;

            if (!bImplementUndo) return StatusENUM.UNSUPPORTED_OPERATION;

            stUndoFile = Strings.AssembleFileName
                (GxUtils.GetGeoAppDir(),
                stUNDO_FILENAME,
                null);

            try {
                // File.Delete does not throw for a missing file, so that case returns GX_OK.
                File.Delete(stUndoFile);
            } catch (Exception e) {
                eReturn = e;
                Status = StatusENUM.GX_ERROR;
            }

            return Status;
        }
    }
}
