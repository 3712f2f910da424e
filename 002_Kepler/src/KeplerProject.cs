using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows;

namespace Kepler
{
    public partial class KeplerProject : IDisposable
    {
        // Read-only
        private string stCurrentProjectFile;    // If non-empty, editable
        /// <summary>
        /// Cleared by ClearProject after the jobs are removed; otherwise it changes only through
        /// SetIsDirty.
        /// </summary>
        private bool bIsDirty;
        private JobListWrapper JobList;
        private Form1 MainForm;

        // Non-standard Public Methods

        public KeplerProject(ref JobListWrapper list, Form1 mainForm)
        {
            // Empty, never null, means no project file; HaveCurrentProjectFile and SaveProject
            // test its Length.
            this.stCurrentProjectFile = "";
            this.bIsDirty = false;
            this.JobList = list;
            this.MainForm = mainForm;
        }

        private void Cleanup()
        {
        }

        // Returns the name of the project file that Kepler considers to be the working project.
        // I don't anticipate using this property
        public string GetCurrentProjectFile() { return this.stCurrentProjectFile; }

        // This property/method does not test if the project file exists.
        [return: MarshalAs(UnmanagedType.U1)]
        public Boolean HaveCurrentProjectFile() { if (this.stCurrentProjectFile.Length > 0) return true; return false; }

        /// <summary>
        /// The U1 marshalling makes the return value a one-byte boolean for callers that go through
        /// interop.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public Boolean IsProjectEmpty()
        {
            return this.JobList.IsJobListEmpty();
        }

        // Test for whether or not the project is unsaved
        [return: MarshalAs(UnmanagedType.U1)]
        public Boolean GetIsDirty() { return this.bIsDirty; }
        public void SetIsDirty([MarshalAs(UnmanagedType.U1)] Boolean dirty) { this.bIsDirty = dirty; }


        // Job Opening & Validation
        public StatusENUM NewProject()
        {
            // Must ask whether to save existing project.  Do not proceed if null... that is a problem.
            if (this.JobList == null)
            {
                Globals.ERROR_MESSAGE = "null job list in NewProject";
                return StatusENUM.FAILED;
            }

            // Prompt to save any existing project.  May return OK, CUSTOM, or ERROR
            StatusENUM ret = this.SaveDirtyProject();

            // SaveDirtyProject may return CUSTOM/cancel
            if (ret != StatusENUM.OK)
            {
                // CUSTOM means the user cancelled the save prompt; the current jobs and file name
                // are left untouched.
                return ret;
            }

            // Clear the project
            this.ClearProject();

            // And voila
            return StatusENUM.OK;
        }

        /// <summary>
        /// The save prompt runs before the file dialog, so cancelling the save prompt never shows
        /// the dialog.
        /// </summary>
        public StatusENUM OpenProject()
        {
            // Reset the identify file type dialog
            Module1.ResetIdentifyFileTypeDialog();

            // null job list
            if (this.JobList == null)
            {
                Globals.ERROR_MESSAGE = "Null job list in OpenProject";
                return StatusENUM.FAILED;
            }

            // Prompt to save any existing project
            // May return OK, Custom or ERROR
            StatusENUM ret = this.SaveDirtyProject();

            // Only cleanup option keeps you from doing this
            if (ret != StatusENUM.OK)
                return ret;

            // Cache some member and preferences
            string thePath = Globals.PREFS.stLastProjectFolder;

            // Generate Dlg item
            using (OpenFileDialog fd = new OpenFileDialog {
                // Configure it
                Multiselect = false,
                CheckFileExists = true,
                CheckPathExists = true,
                ValidateNames = true,
                Filter = Strings.GetString("PRJ_FILTER") + Strings.GetString("FILTER_SEPARATOR") + Strings.GetString("ALL_FILTER"),
                Title = Strings.GetString("OPEN_PROJECT_TITLE"),
                InitialDirectory = thePath,
            })
            {
                // Display it
                if (fd.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    // Cancelling leaves the project as it is and does not update the last project
                    // folder.
                    return StatusENUM.CUSTOM;
                }

                // Refresh the main form
                Globals.RefreshForm1();

                // Get the file name
                string stFile = fd.FileName.Trim();

                // Open it
                ret = LoadProjectFile(stFile);

                // Cache preferences
                Globals.PREFS.stLastProjectFolder = Strings.JustPath(stFile);
            }

            // The last project folder has already been recorded, whether or not the load
            // succeeded.
            return ret;
        }

        /// <summary>
        /// Same as OpenProject but with a caller-supplied path, so no dialog is shown and the last
        /// project folder is not updated.
        /// </summary>
        public StatusENUM LoadProject(string stFile)
        {
            // null job list
            if (this.JobList == null)
            {
                Globals.ERROR_MESSAGE = "Null job list in LoadProject";
                return StatusENUM.FAILED;
            }

            // Prompt to save any existing project
            // May return OK, Custom or ERROR
            StatusENUM ret = this.SaveDirtyProject();

            // Only cleanup option keeps you from doing this
            if (ret != StatusENUM.OK)
                return ret;

            // Open the file
            return LoadProjectFile(stFile);
        }
        /// <summary>
        /// With no current project file this falls through to the Save As dialog and can return
        /// CUSTOM.
        /// </summary>
        public StatusENUM SaveProject()
        {
            // Failure
            if (this.JobList == null)
            {
                Globals.ERROR_MESSAGE = "Null job list in SaveProject";
                return StatusENUM.FAILED;
            }

            // If projectfile exists, save it under that name
            if (this.stCurrentProjectFile.Length > 0)
            {
                // Passes true, like SaveProjectAs; only SaveCopyOfProject passes false.
                return SaveProjectFile(this.stCurrentProjectFile, true);
            }
            else
            {
                // Otherwise, treat like Save As
                return SaveProjectAs();
            }
        }

        public StatusENUM SaveProjectAs()
        {
            // Failure
            if (this.JobList == null)
            {
                Globals.ERROR_MESSAGE = "Null job list in SaveProjectAs";
                return StatusENUM.FAILED;
            }

            // Use a savefiledialog to get input filename
            using (SaveFileDialog fd = new SaveFileDialog {
                // Configure the dialog
                AddExtension = true,
                CheckFileExists = false,
                CheckPathExists = true,
                DefaultExt = Strings.GetString("PROJECT_EXT"),
                OverwritePrompt = true,
                ValidateNames = true,
                Filter = Strings.GetString("PRJ_FILTER") + Strings.GetString("FILTER_SEPARATOR") + Strings.GetString("ALL_FILTER"),
                Title = Strings.GetString("SAVE_PROJECT_TITLE"),
                InitialDirectory = Globals.PREFS.stLastProjectFolder
            })
            {
                // Show it
                if (fd.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return StatusENUM.CUSTOM;
                }

                // Refresh the main form
                Globals.RefreshForm1();

                string stFile = fd.FileName.Trim();

                // The trimmed dialog name is passed with true, the same flag SaveProject uses.
                return SaveProjectFile(stFile, true);
            }
        }

        /// <summary>
        /// Saves to the given path with false, unlike SaveProject and SaveProjectAs, and shows no
        /// dialog or prompt.
        /// </summary>
        public StatusENUM SaveCopyOfProject(string stFile)
        {
            // Failure
            if (this.JobList == null)
            {
                return StatusENUM.FAILED;
            }

            return SaveProjectFile(stFile, false);
        }

        public string GenerateJobName(string stInputName, TelveLix.EncodeProps.EncodeOperationENUM eiEncodeOp)
        {
            // Use input name if specified
            if ((stInputName != null) && stInputName.Length > 0)
            {
                // A given input name is reduced to its file name plus extension and returned
                // without checking the job list for duplicates.
                return Strings.JustFileNamePlusExt(stInputName);
            }

            // Specify default name
            string stName = Strings.GetString("UNTITLED");
            // Operations not listed here keep the plain UNTITLED name set above.
            switch (eiEncodeOp)
            {
                case TelveLix.EncodeProps.EncodeOperationENUM.ENCODE:
                    stName = Strings.GetString("UNTITLED");
                    break;
                case TelveLix.EncodeProps.EncodeOperationENUM.SIMPLEIMAGEMOSAIC:
                    stName = string.Format("{0} {1}", Strings.GetString("UNTITLED"), Strings.GetString("IMAGE"));
                    break;
                case TelveLix.EncodeProps.EncodeOperationENUM.IMAGEMOSAIC:
                    stName = string.Format("{0} {1}", Strings.GetString("UNTITLED"), Strings.GetString("IMAGEMOSAIC"));
                    break;
                case TelveLix.EncodeProps.EncodeOperationENUM.MRSIDMOSAIC:
                    stName = string.Format("{0} {1}", Strings.GetString("UNTITLED"), Strings.GetString("MRSIDMOSAIC"));
                    break;
                case TelveLix.EncodeProps.EncodeOperationENUM.UPDATE:
                    stName = string.Format("{0} {1}", Strings.GetString("UNTITLED"), Strings.GetString("UPDATE"));
                    break;
                case TelveLix.EncodeProps.EncodeOperationENUM.FLATTEN:
                    stName = string.Format("{0} {1}", Strings.GetString("UNTITLED"), Strings.GetString("FLATTEN"));
                    break;
                case TelveLix.EncodeProps.EncodeOperationENUM.OPTIMIZE:
                    stName = string.Format("{0} {1}", Strings.GetString("UNTITLED"), Strings.GetString("OPTIMIZE"));
                    break;
                case TelveLix.EncodeProps.EncodeOperationENUM.METADATA:
                    stName = string.Format("{0} {1}", Strings.GetString("UNTITLED"), Strings.GetString("EDITMETADATA"));
                    break;
                case TelveLix.EncodeProps.EncodeOperationENUM.DESPECKLE:
                    stName = string.Format("{0} {1}", Strings.GetString("UNTITLED"), Strings.GetString("DESPECKLE"));
                    break;
                default:
                    break;
            }

            // If name exists, create new name of the form "foo n"
            if (this.JobList.JobNameExistsInList(stName))
            {
                // Tries "foo 1" through "foo 1000" and takes the first free one; if "foo" and "foo
                // 1" are taken, the result is "foo 2". If all thousand are taken, the base name
                // comes back unchanged.
                for (int iIndex = 1; iIndex <= 1000; iIndex++)
                {
                    string stTemp = string.Format("{0} {1}", stName, iIndex);
                    if (this.JobList.JobNameExistsInList(stTemp) == false)
                    {
                        stName = stTemp;
                        break;
                    }
                }
            }

            // Return default;
            return stName;
        }

        // item accessor and manipulator for menu/tool enable/disable
        public JobListWrapper GetJobList() { return this.JobList; }

        // Job Serialization

        // This standard returns OK/CUSTOM/FAILED
        public StatusENUM SaveDirtyProject()
        {
            // A clean project returns OK without showing any prompt.
            if (this.bIsDirty)
            {
                // Overwritten by the prompt result below; None is only a starting value.
                System.Windows.MessageBoxResult ret = System.Windows.MessageBoxResult.None;

                // Prompt Yes/No/Cancel
                ret = this.MainForm.GetMainViewModel().ShowSaveProjectPrompt();
                // A result other than Cancel, Yes or No falls through and returns OK, the same as
                // No.
                switch (ret)
                {
                    // If cancel, leave.... with the Custom flag
                    case System.Windows.MessageBoxResult.Cancel:
                        {
                            return StatusENUM.CUSTOM;
                        }
                    case System.Windows.MessageBoxResult.Yes:
                        {
                            // If we already have a project file, save it
                            if (this.stCurrentProjectFile.Length > 0)
                            {
                                // Any save result other than OK becomes FAILED, and the caller
                                // does not go on to replace the project.
                                if (SaveProject() != StatusENUM.OK)
                                {
                                    return StatusENUM.FAILED;
                                }
                            }
                            else
                            {
                                // Save the file.  Check for cancel
                                StatusENUM theRet = SaveProjectAs();

                                // Check for cancel
                                if (theRet == StatusENUM.CUSTOM)
                                {
                                    // Cancelling the Save As dialog is passed up as CUSTOM, so the
                                    // caller stops without losing the unsaved project.
                                    return StatusENUM.CUSTOM;
                                }

                                // Check for failure
                                if (theRet != StatusENUM.OK)
                                {
                                    return StatusENUM.FAILED;
                                }
                            }
                            break;
                        }
                    // If no, do nothing
                    case System.Windows.MessageBoxResult.No:
                        {
                            break;
                        }
                }
            }

            // Success
            return StatusENUM.OK;
        }

        // Called internally.
        private void ClearProject()
        {
            // Remove all jobs
            JobListWrapper theJobList = this.JobList;
            // With no job list nothing is cleared, and the current file name and dirty flag stay
            // as they were.
            if (theJobList != null)
            {
                // RemoveAllJobs marks the project dirty, so the flag must be cleared after it, not
                // before.
                theJobList.RemoveAllJobs();
                this.stCurrentProjectFile = "";
                // Restarts the job counter along with the emptied list.
                EncodeSettings.ResetJobCounter();
                // RemoveAllJobs automatically sets us dirty, so we have to clear
                this.bIsDirty = false;
            }
        }

        #region IDisposable Support
        // Implement IDisposable.
        // Do not make this method virtual.
        // A derived class should not be able to override this method.
        public void Dispose()
        {
            Dispose(true);
            // Tells the runtime not to run a finalizer for this object once it has been disposed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path does work; there is no finalizer cleanup.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] Boolean disposing)
        {
            if (disposing)
            {
                this.Cleanup();
            }
        }
        #endregion


    } // end class
} // namespace
