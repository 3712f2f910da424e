/*
 * Keeps the working project: a shared job list, the path of the current project file and an
 * unsaved-changes flag. New, Open and Load first pass through SaveDirtyProject, which can stop
 * them with CUSTOM (cancel) or GX_ERROR before any jobs are replaced. Save, Save As and Save Copy
 * all write through SaveProjectFile, and only a save that makes the file current clears the flag
 * and records the path. The static methods read and write the project XML by reflection over
 * public fields and properties, rebuilding sources, sinks and parameter objects through their
 * static parameterless create() methods. Failures report through Globals.ERROR_MESSAGE, and the
 * last folder and recent projects live in Globals.PREFS and Globals.MRUMENU.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows;
using System.Xml;
using GeoEngineCLR;

namespace Kepler
{
    public partial class KeplerProject : IDisposable
    {
        // Read-only
        private string stCurrentProjectFile;    // If non-empty, editable
        /// <summary>
        /// Set while the project has unsaved changes; SaveDirtyProject prompts only when it is
        /// true, and a current save, a load or ClearProject set it back to false.
        /// </summary>
        private bool bIsDirty;
        /// <summary>
        /// The job list shared with the caller; every public operation that needs it returns
        /// GX_ERROR when it is null instead of throwing.
        /// </summary>
        private JobListWrapper JobList;
        /// <summary>
        /// Used here only to reach the view model that shows the Yes/No/Cancel save prompt.
        /// </summary>
        private Form1 MainForm;

        // Non-standard Public Methods

        public KeplerProject(ref JobListWrapper list, Form1 mainForm)
        {
            // An empty string, never null, stands for "no project file": HaveCurrentProjectFile
            // and SaveProject test its Length.
            this.stCurrentProjectFile = "";
            this.bIsDirty = false;
            this.JobList = list;
            this.MainForm = mainForm;
        }

        /// <summary>
        /// Runs from Dispose(true) only.
        /// </summary>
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
        /// U1 marshals the Boolean as a single byte for callers across the interop boundary, as on
        /// the other Boolean members here.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public Boolean IsProjectEmpty()
        {
            // Unlike the other public methods, this one does not test JobList for null before
            // calling into it.
            return this.JobList.IsJobListEmpty();
        }

        // Test for whether or not the project is unsaved
        [return: MarshalAs(UnmanagedType.U1)]
        public Boolean GetIsDirty() { return this.bIsDirty; }
        /// <summary>
        /// Lets code that changes jobs mark the project so the next New, Open or Load asks to save
        /// first.
        /// </summary>
        public void SetIsDirty([MarshalAs(UnmanagedType.U1)] Boolean dirty) { this.bIsDirty = dirty; }


        // Job Opening & Validation
        public StatusENUM NewProject()
        {
            // Must ask whether to save existing project.  Do not proceed if null... that is a problem.
            if (this.JobList == null)
            {
                // The message is left for the caller to show; the returned GX_ERROR is the only
                // signal.
                Globals.ERROR_MESSAGE = "null job list in NewProject";
                return StatusENUM.GX_ERROR;
            }

            // Prompt to save any existing project.  May return GX_OK, CUSTOM, or GX_ERROR
            StatusENUM ret = this.SaveDirtyProject();

            // SaveDirtyProject may return CUSTOM/cancel
            if (ret != StatusENUM.GX_OK)
            {
                // CUSTOM means the user cancelled and GX_ERROR that the save failed; either way
                // the current jobs stay untouched.
                return ret;
            }

            // Clear the project
            this.ClearProject();

            // And voila
            return StatusENUM.GX_OK;
        }

        /// <summary>
        /// Asks to save the current project, shows an open dialog starting in the last project
        /// folder, then loads the chosen file through LoadProjectFile.
        /// </summary>
        public StatusENUM OpenProject()
        {
            // Reset the identify file type dialog
            Module1.ResetIdentifyFileTypeDialog();

            // null job list
            if (this.JobList == null)
            {
                Globals.ERROR_MESSAGE = "Null job list in OpenProject";
                return StatusENUM.GX_ERROR;
            }

            // Prompt to save any existing project
            // May return GX_OK, CUSTOM or GX_ERROR
            StatusENUM ret = this.SaveDirtyProject();

            // Only cleanup option keeps you from doing this
            if (ret != StatusENUM.GX_OK)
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
                    // A cancelled dialog returns CUSTOM with the project and the last-folder
                    // preference unchanged.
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

            // The folder preference was updated above even when LoadProjectFile failed, so the
            // next dialog opens where the user last looked.
            return ret;
        }

        /// <summary>
        /// Same as OpenProject but for a path already known; it neither resets the identify dialog
        /// nor updates the last-folder preference.
        /// </summary>
        public StatusENUM LoadProject(string stFile)
        {
            // null job list
            if (this.JobList == null)
            {
                Globals.ERROR_MESSAGE = "Null job list in LoadProject";
                return StatusENUM.GX_ERROR;
            }

            // Prompt to save any existing project
            // May return GX_OK, CUSTOM or GX_ERROR
            StatusENUM ret = this.SaveDirtyProject();

            // Only cleanup option keeps you from doing this
            if (ret != StatusENUM.GX_OK)
                return ret;

            // Open the file
            return LoadProjectFile(stFile);
        }
        /// <summary>
        /// Saves to the current file without a dialog, or, when there is none yet, falls through to
        /// SaveProjectAs.
        /// </summary>
        public StatusENUM SaveProject()
        {
            // Failure
            if (this.JobList == null)
            {
                Globals.ERROR_MESSAGE = "Null job list in SaveProject";
                return StatusENUM.GX_ERROR;
            }

            // If projectfile exists, save it under that name
            if (this.stCurrentProjectFile.Length > 0)
            {
                // true makes the same file current again, clearing the dirty flag and moving it up
                // in the recent projects.
                return SaveProjectFile(this.stCurrentProjectFile, true);
            }
            else
            {
                // Otherwise, treat like Save As
                return SaveProjectAs();
            }
        }

        /// <summary>
        /// Asks for a file name (adding the project extension, confirming overwrite) and saves
        /// there as the new current project.
        /// </summary>
        public StatusENUM SaveProjectAs()
        {
            // Failure
            if (this.JobList == null)
            {
                Globals.ERROR_MESSAGE = "Null job list in SaveProjectAs";
                return StatusENUM.GX_ERROR;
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
                    // Cancelling returns CUSTOM, which SaveDirtyProject passes back so the calling
                    // operation stops.
                    return StatusENUM.CUSTOM;
                }

                // Refresh the main form
                Globals.RefreshForm1();

                // Leading and trailing spaces are dropped so the stored current path matches what
                // is written.
                string stFile = fd.FileName.Trim();

                // The chosen file becomes the working project only if the save succeeds.
                return SaveProjectFile(stFile, true);
            }
        }

        /// <summary>
        /// Writes the jobs to another file while keeping the current path and dirty flag as they
        /// are.
        /// </summary>
        public StatusENUM SaveCopyOfProject(string stFile)
        {
            // Failure
            if (this.JobList == null)
            {
                // Unlike the other null-list checks, this sets no ERROR_MESSAGE.
                return StatusENUM.GX_ERROR;
            }

            return SaveProjectFile(stFile, false);
        }

        /// <summary>
        /// Returns the input name reduced by Strings.JustFileNamePlusExt when one is given, without
        /// checking it against the list; otherwise a localized "untitled" name per encode
        /// operation, made unique with a number.
        /// </summary>
        public string GenerateJobName(string stInputName, TelveLix.EncodeProps.EncodeOperationENUM eiEncodeOp)
        {
            // Use input name if specified
            if ((stInputName != null) && stInputName.Length > 0)
            {
                return Strings.JustFileNamePlusExt(stInputName);
            }

            // Specify default name
            string stName = Strings.GetString("UNTITLED");
            // Any other operation keeps the plain untitled name set above.
            switch (eiEncodeOp)
            {
                case TelveLix.EncodeProps.EncodeOperationENUM.ENCODE_OP_ENCODE:
                    stName = Strings.GetString("UNTITLED");
                    break;
                case TelveLix.EncodeProps.EncodeOperationENUM.SIMPLEIMAGEMOSAIC:
                    stName = string.Format("{0} {1}", Strings.GetString("UNTITLED"), Strings.GetString("IMAGE"));
                    break;
                case TelveLix.EncodeProps.EncodeOperationENUM.Encode_ImageMosaic:
                    stName = string.Format("{0} {1}", Strings.GetString("UNTITLED"), Strings.GetString("IMAGEMOSAIC"));
                    break;
                case TelveLix.EncodeProps.EncodeOperationENUM.ENCODE_OP_COMPOSITE:
                    stName = string.Format("{0} {1}", Strings.GetString("UNTITLED"), Strings.GetString("MRSIDMOSAIC"));
                    break;
                case TelveLix.EncodeProps.EncodeOperationENUM.Encode_UpdateBaseTile:
                    stName = string.Format("{0} {1}", Strings.GetString("UNTITLED"), Strings.GetString("UPDATE"));
                    break;
                case TelveLix.EncodeProps.EncodeOperationENUM.Encode_FlattenMosaic:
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
                // Tries suffixes 1 to 1000 in turn: if "N" and "N 1" are taken but "N 2" is free,
                // the result is "N 2". If every suffix up to 1000 is taken, the base name is
                // returned unchanged even though it exists.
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

        // This standard returns GX_OK/CUSTOM/GX_ERROR
        public StatusENUM SaveDirtyProject()
        {
            // A clean project returns GX_OK without showing any prompt.
            if (this.bIsDirty)
            {
                // None is only the starting value; the prompt below always replaces it.
                System.Windows.MessageBoxResult ret = System.Windows.MessageBoxResult.None;

                // Prompt Yes/No/Cancel
                ret = this.MainForm.GetMainViewModel().ShowSaveProjectPrompt();
                // A result other than Cancel, Yes or No falls through and returns GX_OK, the same as
                // No.
                switch (ret)
                {
                    // If cancel, leave.... with the CUSTOM flag
                    case System.Windows.MessageBoxResult.Cancel:
                        {
                            return StatusENUM.CUSTOM;
                        }
                    // Yes saves before the caller replaces the project.
                    case System.Windows.MessageBoxResult.Yes:
                        {
                            // If we already have a project file, save it
                            if (this.stCurrentProjectFile.Length > 0)
                            {
                                // Any save result other than GX_OK becomes GX_ERROR, and the caller
                                // does not go on to replace the project.
                                if (SaveProject() != StatusENUM.GX_OK)
                                {
                                    return StatusENUM.GX_ERROR;
                                }
                            }
                            else
                            {
                                // Save the file.  Check for cancel
                                StatusENUM theRet = SaveProjectAs();

                                // Check for cancel
                                if (theRet == StatusENUM.CUSTOM)
                                {
                                    // Cancelling the Save As dialog cancels the whole operation,
                                    // the same as pressing Cancel on the prompt.
                                    return StatusENUM.CUSTOM;
                                }

                                // Check for failure
                                if (theRet != StatusENUM.GX_OK)
                                {
                                    return StatusENUM.GX_ERROR;
                                }
                            }
                            // A successful save falls out of the switch to return GX_OK.
                            break;
                        }
                    // If no, do nothing
                    case System.Windows.MessageBoxResult.No:
                        {
                            // No discards the unsaved changes; the caller goes on to clear or
                            // replace the jobs.
                            break;
                        }
                }
            }

            // Success
            return StatusENUM.GX_OK;
        }

        // This standard returns GX_OK/GX_ERROR; a failure leaves its reason in Globals.ERROR_MESSAGE.
        // bMakeCurrent makes the file the working project (clean, in the recent projects); the
        // undo copy passes false.
        public StatusENUM SaveProjectFile(string stFile, [MarshalAs(UnmanagedType.U1)] Boolean bMakeCurrent)
        {
            // Any exception while building or writing the document is turned into GX_ERROR with
            // its message.
            try
            {
                // Every job is added to this document before anything is written, so a job that
                // fails leaves the file on disk as it was.
                XmlDocument doc = JobListWrapper.NewXMLProject();
                foreach (GeoEngineCLR.IGxEncodeSettings item in this.JobList.GetAllJobs())
                {
                    // Each job from GetAllJobs is cast to EncodeSettings; any other implementation
                    // throws InvalidCastException, which the catch below reports.
                    EncodeSettings settings = (EncodeSettings)item;
                    // A false result returns GX_ERROR without a message being set here.
                    if (!JobListWrapper.AddToXMLProject(ref settings, false))
                        return StatusENUM.GX_ERROR;
                }
                // Only now is the target file opened and overwritten.
                WriteProjectDocument(doc, stFile);
            }
            catch (Exception e)
            {
                // The current path and dirty flag are left unchanged on failure.
                Globals.ERROR_MESSAGE = e.Message;
                return StatusENUM.GX_ERROR;
            }

            // Reached only after a successful write, so a failed save never makes the file
            // current.
            if (bMakeCurrent)
            {
                this.stCurrentProjectFile = stFile;
                this.bIsDirty = false;
                // Adds the file to the recent projects menu.
                Globals.MRUMENU.AddRecentProject(stFile);
            }
            return StatusENUM.GX_OK;
        }

        // The whole file is read before the current jobs are replaced, so a damaged file, or one
        // of a newer version, leaves the project as it was and returns GX_ERROR.
        public StatusENUM LoadProjectFile(string stFile)
        {
            // Jobs are first read into this list and only then moved into the job list.
            List<EncodeSettings> loaded;
            try
            {
                // Throws on a malformed file, a wrong root element, a newer version, an unknown
                // setting or a missing source file.
                loaded = ReadProjectDocument(stFile);
            }
            catch (Exception e)
            {
                // The message puts the file path on the first line and the reason on the second.
                Globals.ERROR_MESSAGE = string.Format("{0}\n{1}", stFile, e.Message);
                return StatusENUM.GX_ERROR;
            }

            // Clears the old jobs and the current path, and resets the job counter, only after the
            // read succeeded.
            this.ClearProject();
            for (int i = 0; i < loaded.Count; i++)
            {
                EncodeSettings settings = loaded[i];
                // Jobs are added in the order their Job elements appear in the file.
                this.JobList.AddJobToList(ref settings, -1, false);
                this.JobList.UpdateMosaicNodeTiles(ref settings, true);
            }

            // Set after all jobs are added so the loaded project starts clean whatever adding the
            // jobs did to the flag.
            this.stCurrentProjectFile = stFile;
            this.bIsDirty = false;
            Globals.MRUMENU.AddRecentProject(stFile);
            return StatusENUM.GX_OK;
        }

        // Project XML: <KeplerProject Version="9.5"> holds one <Job Name Output> per job, with the
        // job's <Settings>, its <Source> (a file, or a mosaic/composite of sources) and its <Sink>.
        // Each keeps its settable values as <Property Name Value> and its parameter objects as
        // <Object Name Type>.
        public static XmlDocument CreateProjectDocument()
        {
            // The document holds only the root element; WriteJob appends each job under
            // DocumentElement, so it needs a document with a root such as this one.
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement(ProjectTags.XMLTAG_PROJECT);
            // ReadProjectDocument compares this Version attribute with MAJORVERSION.MINORVERSION
            // to refuse newer files.
            root.SetAttribute(ProjectTags.XMLTAG_VERSION, ProjectTags.GetProjectVersionString());
            doc.AppendChild(root);
            return doc;
        }

        /// <summary>
        /// Overwrites stFile: the XmlWriter omits its own declaration and XML_FILEHEADER is written
        /// as the first line in its place, in UTF-8 without a byte order mark.
        /// </summary>
        public static void WriteProjectDocument(XmlDocument doc, string stFile)
        {
            XmlWriterSettings xmlSettings = new XmlWriterSettings();
            xmlSettings.OmitXmlDeclaration = true;
            xmlSettings.Indent = true;
            // Indentation width comes from ProjectTags.INDENTSIZE, in spaces.
            xmlSettings.IndentChars = new string(' ', ProjectTags.INDENTSIZE);
            using (StreamWriter file = new StreamWriter(stFile, false, new System.Text.UTF8Encoding(false)))
            {
                file.WriteLine(ProjectTags.XML_FILEHEADER);
                using (XmlWriter writer = XmlWriter.Create(file, xmlSettings))
                {
                    // Only the root element is written, so anything outside it in the document,
                    // such as comments, is not saved.
                    doc.DocumentElement.WriteTo(writer);
                }
            }
        }

        /// <summary>
        /// Parses the whole file and returns its jobs, throwing rather than returning a partial
        /// list.
        /// </summary>
        public static List<EncodeSettings> ReadProjectDocument(string stFile)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(stFile);
            XmlElement root = doc.DocumentElement;
            if (root.Name != ProjectTags.XMLTAG_PROJECT)
                throw new XmlException("The file is not a project file.");
            // A missing or malformed Version attribute makes the Version constructor throw, and
            // the load fails.
            Version version = new Version(root.GetAttribute(ProjectTags.XMLTAG_VERSION));
            // Missing version parts count as lower: with 9.5 as the current version, a file marked
            // 9.5.1 is newer and rejected, while 9.4 and 9.5 load.
            if (version > new Version(ProjectTags.MAJORVERSION, ProjectTags.MINORVERSION))
                throw new XmlException(string.Format("The project was saved by a newer version ({0}).", version));

            List<EncodeSettings> jobs = new List<EncodeSettings>();
            // Only Job elements directly under the root are read; one job that fails to read fails
            // the whole file.
            foreach (XmlElement element in root.SelectNodes(ProjectTags.XMLTAG_JOB))
                jobs.Add(ReadJob(element));
            return jobs;
        }

        /// <summary>
        /// Builds one Job element with the job's Settings, Source and optional Sink, appends it to
        /// the document root and also returns it.
        /// </summary>
        public static unsafe XmlElement WriteJob(XmlDocument doc, EncodeSettings settings)
        {
            MEncodeJob job = settings.EncodeJob;
            XmlElement element = doc.CreateElement(ProjectTags.XMLTAG_JOB);
            element.SetAttribute(ProjectTags.XMLTAG_NAME, job.JobName);
            // The Output attribute is written only for a non-null output file; ReadJob calls
            // setOutputFile only when it is present.
            if (job.OutputFileName != null)
                element.SetAttribute(ProjectTags.XMLTAG_OUTPUT, job.OutputFileName);

            XmlElement child = doc.CreateElement(ProjectTags.XMLTAG_SETTINGS);
            // Depth -1 writes only the settings' own values, never nested parameter objects.
            WriteMembers(child, settings, -1);
            element.AppendChild(child);

            // Every job gets a Source element; ReadJob throws for a job without one.
            element.AppendChild(WriteSource(doc, job.DataSource));

            if (job.DataSink != null)
            {
                child = doc.CreateElement(ProjectTags.XMLTAG_SINK);
                child.SetAttribute(ProjectTags.XMLTAG_TYPE, job.DataSink.GetType().FullName);
                // Depth 0 lets the sink's parameter objects be written as well as its values.
                WriteMembers(child, job.DataSink, 0);
                // The encode values a raster sink keeps by name, with their types.
                TelveLix.EncodeProps* pEncodeProps = Module1.GetEncodeProps(job);
                // A null pointer here means there are no extra encode values to save for this
                // sink.
                if (pEncodeProps != null)
                {
                    foreach (string stName in Module1.GetEncodeValueNames(pEncodeProps))
                    {
                        object value = Module1.GetEncodeValue<object>(pEncodeProps, stName, null);
                        // Null values are skipped, so on reading such a value keeps whatever the
                        // new sink holds.
                        if (value == null)
                            continue;
                        // The Type attribute added next marks these Property elements as encode
                        // values: ReadMembers skips them and ReadJob restores them through
                        // SetEncodeValue.
                        WriteValue(child, stName, value);
                        ((XmlElement)child.LastChild).SetAttribute(ProjectTags.XMLTAG_TYPE, value.GetType().FullName);
                    }
                }
                element.AppendChild(child);
            }

            doc.DocumentElement.AppendChild(element);
            return element;
        }

        /// <summary>
        /// Rebuilds one job in the order source, sink with its encode values, settings, then job
        /// name and output file.
        /// </summary>
        public static unsafe EncodeSettings ReadJob(XmlElement element)
        {
            EncodeSettings settings = new EncodeSettings();
            MEncodeJob job = settings.EncodeJob;

            XmlElement child = (XmlElement)element.SelectSingleNode(ProjectTags.XMLTAG_SOURCE);
            if (child == null)
                throw new XmlException(string.Format("The job {0} has no source.", element.GetAttribute(ProjectTags.XMLTAG_NAME)));
            job.DataSource = ReadSource(child);

            child = (XmlElement)element.SelectSingleNode(ProjectTags.XMLTAG_SINK);
            if (child != null)
            {
                // The sink's class comes from its Type attribute and is made by its static
                // create() method before its members are read.
                object sink = CreateObject(child.GetAttribute(ProjectTags.XMLTAG_TYPE));
                ReadMembers(child, sink);
                job.DataSink = (MDataSink)sink;
                TelveLix.EncodeProps* pEncodeProps = Module1.GetEncodeProps(job);
                // The XPath picks only Property elements that carry a Type attribute, which are
                // the encode values written by WriteJob.
                foreach (XmlElement value in child.SelectNodes(ProjectTags.XMLTAG_PROPERTY + "[@" + ProjectTags.XMLTAG_TYPE + "]"))
                {
                    // throwOnError is true, so a type name that cannot be resolved from its full
                    // name alone throws and fails the load.
                    Type type = Type.GetType(value.GetAttribute(ProjectTags.XMLTAG_TYPE), true);
                    // Enums are parsed by name because Convert.ChangeType does not convert to enum
                    // types; other values use the invariant culture that WriteValue wrote them in.
                    Module1.SetEncodeValue(pEncodeProps, value.GetAttribute(ProjectTags.XMLTAG_NAME),
                        type.IsEnum ? Enum.Parse(type, value.GetAttribute(ProjectTags.XMLTAG_VALUE)) : Convert.ChangeType(value.GetAttribute(ProjectTags.XMLTAG_VALUE), type, CultureInfo.InvariantCulture));
                }
            }

            child = (XmlElement)element.SelectSingleNode(ProjectTags.XMLTAG_SETTINGS);
            if (child != null)
                ReadMembers(child, settings);

            // A missing Name attribute gives an empty job name.
            job.JobName = element.GetAttribute(ProjectTags.XMLTAG_NAME);
            if (element.HasAttribute(ProjectTags.XMLTAG_OUTPUT))
                settings.setOutputFile(element.GetAttribute(ProjectTags.XMLTAG_OUTPUT));
            return settings;
        }

        // A mosaic or composite (a source with Sources) is written with its sources inside it;
        // any other source by its file and format.
        private static XmlElement WriteSource(XmlDocument doc, MDataSource source)
        {
            // The Type attribute is always written, but ReadSource uses it only for sources that
            // have no Path.
            XmlElement element = doc.CreateElement(ProjectTags.XMLTAG_SOURCE);
            element.SetAttribute(ProjectTags.XMLTAG_TYPE, source.GetType().FullName);
            // A public Sources property is what marks a container source; such a source gets no
            // Format or Path, which is how ReadSource tells the two kinds apart.
            PropertyInfo sources = source.GetType().GetProperty("Sources");
            if (sources == null)
            {
                // The format is stored by its enum name and parsed back with Enum.Parse.
                element.SetAttribute(ProjectTags.XMLTAG_FORMAT, source.Format.ToString());
                element.SetAttribute(ProjectTags.XMLTAG_PATH, source.FirstPath);
            }
            // Depth 0 writes the source's parameter objects as well as its values.
            WriteMembers(element, source, 0);
            // A text LiDAR file's column mapping, in the LiDAR SDK's XML form.
            MTXTLidarSource text = source as MTXTLidarSource;
            // Stored as the inner text of a FieldInfo element so ReadSource can deserialize it
            // with the same library.
            if (text != null && text.FieldInfo != null)
                element.AppendChild(doc.CreateElement(ProjectTags.XMLTAG_FIELDINFO)).InnerText = TelveLix.LidarSDK.Utils.XmlSerialize(text.FieldInfo);
            if (sources != null)
            {
                // Each child source becomes a nested Source element, written by the same method,
                // so containers may nest.
                foreach (MDataSource child in (IEnumerable)sources.GetValue(source, null))
                    element.AppendChild(WriteSource(doc, child));
            }
            return element;
        }

        /// <summary>
        /// Rebuilds a source from its element: a file source from Path and Format, or a container
        /// from its Type, filled with its nested sources.
        /// </summary>
        private static MDataSource ReadSource(XmlElement element)
        {
            MDataSource source;
            if (element.HasAttribute(ProjectTags.XMLTAG_PATH))
            {
                string stPath = element.GetAttribute(ProjectTags.XMLTAG_PATH);
                MDataSource.FileFormat format = (MDataSource.FileFormat)Enum.Parse(typeof(MDataSource.FileFormat), element.GetAttribute(ProjectTags.XMLTAG_FORMAT));
                source = MDataSource.create(stPath, format);
                // A null from create is reported as a missing file, naming the path, and fails the
                // load.
                if (source == null)
                    throw new FileNotFoundException(string.Format("{0}:\n{1}", Strings.GetString("ERROR_FILE_DOESNT_EXIST"), stPath));
            }
            else
            {
                source = (MDataSource)CreateObject(element.GetAttribute(ProjectTags.XMLTAG_TYPE));
                // The container's push method is found by name and called once per nested Source
                // element, in document order.
                MethodInfo push = source.GetType().GetMethod("push");
                foreach (XmlElement child in element.SelectNodes(ProjectTags.XMLTAG_SOURCE))
                    push.Invoke(source, new object[] { ReadSource(child) });
            }
            // The indexer returns the first direct child element with that name, or null.
            XmlElement fieldInfo = element[ProjectTags.XMLTAG_FIELDINFO];
            // The cast assumes only text LiDAR sources carry a FieldInfo element; any other source
            // type throws InvalidCastException.
            if (fieldInfo != null)
                ((MTXTLidarSource)source).FieldInfo = TelveLix.LidarSDK.Utils.XmlDeSerialize<TelveLix.LidarSDK.PointInfo>(fieldInfo.InnerText);
            // Member values are applied last, after the file is opened or the children are pushed;
            // ReadMembers ignores the Source and FieldInfo elements.
            ReadMembers(element, source);
            return source;
        }

        /// <summary>
        /// Looks the type up by full name in the assembly that defines MDataSource, throwing if it
        /// is absent, and calls its public static parameterless create().
        /// </summary>
        private static object CreateObject(string stType)
        {
            Type type = typeof(MDataSource).Assembly.GetType(stType, true);
            return type.GetMethod("create", Type.EmptyTypes).Invoke(null, null);
        }

        private static bool IsValueMember(Type type)
        {
            // Covers the types WriteValue can write and Convert.ChangeType or Enum.Parse can read
            // back; decimal, for example, is not primitive and so is never written.
            return (type.IsPrimitive && type != typeof(IntPtr) && type != typeof(UIntPtr)) || type.IsEnum || type == typeof(string);
        }

        // Writes the settable values of an object and, from depth 0, its parameter objects (down
        // to depth 2): those it owns, and settable ones that can be made again by create() or,
        // for a CRS, from its WKT. Sources, sinks and jobs are left to their own elements.
        private static void WriteMembers(XmlElement element, object value, int depth)
        {
            // Public fields of a value type are written whether or not they are read-only.
            XmlDocument doc = element.OwnerDocument;
            foreach (FieldInfo field in value.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (IsValueMember(field.FieldType))
                    WriteValue(element, field.Name, field.GetValue(value));
            }
            foreach (PropertyInfo property in value.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                Type type = property.PropertyType;
                bool bSettable = property.GetSetMethod() != null;
                // Indexers and write-only properties are skipped.
                if (property.GetIndexParameters().Length > 0 || property.GetGetMethod() == null)
                    continue;
                if (IsValueMember(type))
                {
                    // Read-only value properties are not written, since ReadMembers could not set
                    // them.
                    if (bSettable)
                        WriteValue(element, property.Name, property.GetValue(value, null));
                    continue;
                }
                // Parameter objects are written only from depth 0 to 2: starting at 0, nesting
                // stops three object levels down, where only values are written.
                if (depth < 0 || depth > 2 || !type.IsClass || type.Namespace != typeof(MDataSource).Namespace ||
                    typeof(MDataSource).IsAssignableFrom(type) || typeof(MDataSink).IsAssignableFrom(type) || type == typeof(MEncodeJob))
                    continue;
                object member = property.GetValue(value, null);
                if (member == null)
                    continue;
                XmlElement child = doc.CreateElement(ProjectTags.XMLTAG_OBJECT);
                child.SetAttribute(ProjectTags.XMLTAG_NAME, property.Name);
                CoordinateReferenceSystem crs = member as CoordinateReferenceSystem;
                if (crs != null)
                {
                    // A read-only or empty coordinate reference system is not written.
                    if (!bSettable || CoordinateReferenceSystem.IsNullOrEmpty(crs))
                        continue;
                    child.SetAttribute(ProjectTags.XMLTAG_TYPE, typeof(CoordinateReferenceSystem).FullName);
                    // Restored from its WKT and name by CoordinateReferenceSystem.create in
                    // ReadMembers.
                    child.SetAttribute(ProjectTags.XMLTAG_WKT, crs.WKT);
                    child.SetAttribute(ProjectTags.XMLTAG_CRSNAME, crs.Name);
                }
                else
                {
                    // A settable object is written only if its type has a parameterless create(),
                    // which ReadMembers needs to make a new one.
                    if (bSettable && member.GetType().GetMethod("create", Type.EmptyTypes) == null)
                        continue;
                    WriteMembers(child, member, depth + 1);
                    // An owned object with nothing settable has nothing to restore.
                    if (!bSettable && !child.HasChildNodes)
                        continue;
                    // Type only on settable objects tells ReadMembers to create a new instance;
                    // without it, the object the target already holds is filled in.
                    if (bSettable)
                        child.SetAttribute(ProjectTags.XMLTAG_TYPE, member.GetType().FullName);
                }
                element.AppendChild(child);
            }
        }

        /// <summary>
        /// Writes one Property element with the value as invariant text; a null value writes
        /// nothing.
        /// </summary>
        private static void WriteValue(XmlElement element, string stName, object value)
        {
            if (value == null)
                return;
            XmlElement child = element.OwnerDocument.CreateElement(ProjectTags.XMLTAG_PROPERTY);
            child.SetAttribute(ProjectTags.XMLTAG_NAME, stName);
            // Floating values use the round-trip format "R" so the exact value parses back, and
            // the invariant culture keeps the dot decimal separator.
            if (value is float || value is double)
                child.SetAttribute(ProjectTags.XMLTAG_VALUE, ((IFormattable)value).ToString("R", CultureInfo.InvariantCulture));
            else
                child.SetAttribute(ProjectTags.XMLTAG_VALUE, Convert.ToString(value, CultureInfo.InvariantCulture));
            element.AppendChild(child);
        }

        /// <summary>
        /// Applies the Property and Object children of an element to target, throwing on any name
        /// the target's type does not have.
        /// </summary>
        private static void ReadMembers(XmlElement element, object target)
        {
            foreach (XmlNode node in element.ChildNodes)
            {
                XmlElement child = node as XmlElement;
                // Typed Property elements are skipped here; they are encode values that ReadJob
                // handles itself.
                if (child == null || (child.Name != ProjectTags.XMLTAG_PROPERTY && child.Name != ProjectTags.XMLTAG_OBJECT) ||
                    (child.Name == ProjectTags.XMLTAG_PROPERTY && child.HasAttribute(ProjectTags.XMLTAG_TYPE)))
                    continue;
                string stName = child.GetAttribute(ProjectTags.XMLTAG_NAME);
                FieldInfo field = target.GetType().GetField(stName, BindingFlags.Public | BindingFlags.Instance);
                PropertyInfo property = null;
                // Matched by hand, skipping indexers, since Type.GetProperty throws
                // AmbiguousMatchException when more than one property has the name.
                foreach (PropertyInfo candidate in target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (candidate.Name == stName && candidate.GetIndexParameters().Length == 0)
                    {
                        property = candidate;
                        break;
                    }
                }
                if (field == null && property == null)
                    throw new XmlException(string.Format("Unknown setting {0} of {1}.", stName, target.GetType().Name));

                if (child.Name == ProjectTags.XMLTAG_PROPERTY)
                {
                    // When both a field and a property have the name, the field's type and the
                    // field are used.
                    Type type = (field != null) ? field.FieldType : property.PropertyType;
                    string stValue = child.GetAttribute(ProjectTags.XMLTAG_VALUE);
                    // A value that cannot be converted throws, failing the load.
                    object value = type.IsEnum ? Enum.Parse(type, stValue) : Convert.ChangeType(stValue, type, CultureInfo.InvariantCulture);
                    // Only values that differ from what the new object holds are set.
                    if (field != null)
                        field.SetValue(target, value);
                    else if (!object.Equals(property.GetValue(target, null), value))
                        property.SetValue(target, value, null);
                }
                else if (child.GetAttribute(ProjectTags.XMLTAG_TYPE) == typeof(CoordinateReferenceSystem).FullName)
                {
                    // The coordinate reference system is rebuilt from its stored WKT and name.
                    property.SetValue(target, CoordinateReferenceSystem.create(child.GetAttribute(ProjectTags.XMLTAG_WKT), child.GetAttribute(ProjectTags.XMLTAG_CRSNAME)), null);
                }
                else if (child.HasAttribute(ProjectTags.XMLTAG_TYPE))
                {
                    // A settable object is replaced by a new instance made by create() and filled
                    // from the child element.
                    object member = CreateObject(child.GetAttribute(ProjectTags.XMLTAG_TYPE));
                    ReadMembers(child, member);
                    property.SetValue(target, member, null);
                }
                else
                {
                    // An owned object is filled in place; if the target holds none, its saved
                    // values are skipped.
                    object member = property.GetValue(target, null);
                    if (member != null)
                        ReadMembers(child, member);
                }
            }
        }

        // Called internally.
        private void ClearProject()
        {
            // Remove all jobs
            JobListWrapper theJobList = this.JobList;
            // With a null job list nothing is cleared, not even the current path.
            if (theJobList != null)
            {
                // Removes every job from the shared list.
                theJobList.RemoveAllJobs();
                this.stCurrentProjectFile = "";
                // Resets the EncodeSettings job counter.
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
            // SuppressFinalize follows the usual dispose pattern, so a finalizer does not run once
            // cleanup has been done.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose(false) does nothing; only an explicit Dispose reaches Cleanup.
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
