/*
 * Keeps a GxJobTreeView of encode jobs and gives the rest of the program one place to count,
 * select, add, remove, query and update them. Each job is an EncodeSettingsNode, and mosaic or
 * composite jobs carry TileNode children. Most instance methods read JobTree.SelectedJobs or
 * SelectedTiles and hand back each node's EncodeSettings or MEncodeJob; the selection-state
 * methods pass those job lists on to SetupSelectionState and SaveSelectionState. Job properties
 * are filled through Module1.bbk, which is called by QueryImage, both UpdateTiles methods,
 * QuerySelectedJobs and UpdateMosaicNodeTiles; the last of these rebuilds a job's tile children
 * after jobs are updated or pasted. A static XmlDocument collects the jobs written out for a
 * project or an encode, and static ListView helpers size columns to their text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Text;
using System.Runtime.InteropServices;
using TelveLix.TreeControl;
using gxcommon_wpf;
using TelveLix;
using GeoEngineCLR;
using System.Linq;
using System.Xml;

namespace Kepler
{
    public partial class JobListWrapper
    {
        #region Member Variables

        /// <summary>
        /// The tree that holds every job; all instance members read or change it, and it is
        /// assigned only in the constructor.
        /// </summary>
        GxJobTreeView JobTree = null;

        bool m_bInitialized = false;
        /// <summary>
        /// Set to true by BeforeLabelEdit; while it is true, EnableRemove reports false.
        /// </summary>
        bool m_bEditing = false;
        /// <summary>
        /// The active job type. It is only stored and returned through SetActiveList and
        /// GetActiveList, and it starts as RASTER.
        /// </summary>
        GeoEngineCLR.MEncodeJob.Type m_eiActiveList = GeoEngineCLR.MEncodeJob.Type.RASTER;
        IGxMainForm MainForm;

        #endregion

        /// <summary>
        /// The main form is kept so that it can be handed to each EncodeSettingsNode that
        /// AddJobToList creates.
        /// </summary>
        public JobListWrapper(GxJobTreeView jobtree, IGxMainForm mainForm)
        {
            this.JobTree = jobtree;
            this.MainForm = mainForm;
            m_bInitialized = false;
            m_eiActiveList = GeoEngineCLR.MEncodeJob.Type.RASTER;
        }

        public void SetActiveList(GeoEngineCLR.MEncodeJob.Type eiJobType)
        {
            m_eiActiveList = eiJobType;
        }

        public GeoEngineCLR.MEncodeJob.Type GetActiveList()
        {
            return(m_eiActiveList);
        }

        public int GetNumberOfJobs()
        {
            return(JobTree.GetNumJobs());
        }

        /// <summary>
        /// Widens column iColumn until stValue fits in the list's font, and never narrows it.
        /// Nothing happens for a null list or value, an empty string, or a column index at or past
        /// the column count. For example, a 40-pixel column and text that measures 57.6 pixels ends
        /// up 58 pixels wide, because Convert.ToInt32 rounds to the nearest integer.
        /// </summary>
        public static void AdjustListViewWidth(ListView listView, string stValue, int iColumn)
        {
            if ( listView != null && stValue != null && stValue.Length > 0 && iColumn < listView.Columns.Count)
            {
                // A Graphics object is created for each call only to measure the text, and it is
                // disposed of once the width is settled.
                Graphics graphicsController = listView.CreateGraphics();
                if (graphicsController != null)
                {
                    // Calculate size needed
                    SizeF szSize = graphicsController.MeasureString(stValue,listView.Font);
                    int nWidth = Convert.ToInt32(szSize.Width);


                    // If the length needed, is less than the length in the column, increase the column width.
                    if (listView.Columns[iColumn].Width < nWidth )
                    {
                        listView.Columns[iColumn].Width = nWidth;
                    }
                    graphicsController.Dispose();
                }
            }
        }
        /// <summary>
        /// Same as the overload above, applied to the first column.
        /// </summary>
        public static void AdjustListViewWidth(ListView listView, string stValue)
        {
            AdjustListViewWidth(listView, stValue, 0);
        }

        public void SelectAllJobs()
        {
            JobTree.SelectAllJobs();
        }

        public String GetSelectAllText()
        {
            return Strings.GetString("SELECTALL");
        }


        #region removing jobs

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsRemoveable()
        {
            return true;
        }

        /// <summary>
        /// Remove is enabled only when at least one job is selected and no label edit is in
        /// progress.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool EnableRemove()
        {
            if (GetNumSelected() == 0)
            {
                return false;
            }

            return (!m_bEditing);
        }

        /// <summary>
        /// Remove the all the selected jobs from the job list
        /// </summary>
        /// <returns>the number of jobs removed from the list</returns>
        public int RemoveSelectedJobs()
        {
            // The count is taken before the nodes are removed and becomes the return value.
            // Selected tiles are counted together with selected jobs.
            int nSelectedNodes = JobTree.SelectedTiles.Count + JobTree.SelectedJobs.Count;

            // Clear all selected nodes from the job tree
            JobTree.RemoveSelectedNodes();

            return nSelectedNodes;
        }

        public int RemoveAllJobs()
        {
            // The job count is read before the tree is cleared, so the caller learns how many jobs
            // were removed.
            int nJobs = JobTree.GetNumJobs();

            JobTree.RemoveAllNodes();

            return nJobs;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsJobListEmpty()
        {
            return (JobTree.GetNumJobs() == 0);
        }

        #endregion removing jobs

        /// <summary>
        /// Counts selected job nodes only; selected tiles do not add to this number.
        /// </summary>
        public int GetNumSelected()
        {
            return JobTree.SelectedJobs.Count;
        }

        /// <summary>
        /// Add a ListViewItem to the specified ListView
        /// </summary>
        /// <param name="list">List to which to add the item</param>
        /// <param name="newJob">the new item to be added</param>
        /// <param name="index">index where to add the new item in the list, or -1 to add to end of list</param>
        /// <param name="bSelect">item should be initially selected</param>
        /// <returns></returns>
        private StatusENUM AddJobToList(ListView list, ListViewItem newJob, int index, [MarshalAs(UnmanagedType.U1)] bool bSelect) {
            // A null list or a null item returns GX_ERROR and leaves the list unchanged.
            if (list == null) {
                return StatusENUM.GX_ERROR;
            }
            if (newJob == null) {
                return StatusENUM.GX_ERROR;
            }

            // An index inside the current range inserts the item there; -1 or any index at or past
            // Count appends it. With 3 items, index 1 makes the item the second one, while index 3
            // or -1 puts it at the end.
            if(index >= 0 && index < list.Items.Count)
            {
                list.Items.Insert(index, newJob);
            }
            else
            {
                list.Items.Add(newJob);
            }
            return StatusENUM.GX_OK;
        }

        /// <summary>
        /// Wraps the settings in a new EncodeSettingsNode tied to the main form, adds it to the
        /// tree and always returns GX_OK.
        /// </summary>
        public StatusENUM AddJobToList(ref EncodeSettings settings, int index, [MarshalAs(UnmanagedType.U1)] bool bSelect)
        {
            EncodeSettingsNode node = new EncodeSettingsNode(settings, MainForm);
            
            // append_flag stays true when the tree is empty or a specific index was given; only
            // index -1 with jobs already present sets it to false.
            bool append_flag = true;
            if(index == -1 && JobTree.GetNumJobs() > 0) {
                int last = JobTree.GetNumJobs();
                index = last;
                append_flag = false;
            }

            // The active node is cleared before the new job node is added.
            JobTree.SetActive(null);
            JobTree.AddNode(node, append_flag);

            // With bSelect, the new node becomes the only selected node and also the active one.
            if (bSelect) {
                JobTree.ClearSelection();
                JobTree.SetSelection(node);
                JobTree.SetActive(node);
            }

            return StatusENUM.GX_OK;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool JobNameExistsInList(string stInputName)
        {
            return (JobTree.JobNameExistsInList(stInputName));
        }

        /// <summary>
        /// Returns the settings of each selected job node in selection order, in a list sized to
        /// the selection count.
        /// </summary>
        public List<IGxEncodeSettings> GetSelectedJobs()
        {
            List<IGxEncodeSettings> selectedEncodeSettings = new List<IGxEncodeSettings>(JobTree.SelectedJobs.Count);

            foreach (EncodeSettingsNode node in JobTree.SelectedJobs) {
                selectedEncodeSettings.Add(node.Settings);
            }

            return selectedEncodeSettings;
        }

        #region GetSelectedJobs
        /// <summary>
        /// Same walk over the selected nodes, but collecting each node's engine job instead of its
        /// settings.
        /// </summary>
        public List<MEncodeJob> GetSelectedEncodeJobs()
        {
            List<MEncodeJob> selectedEncodeJobs = new List<MEncodeJob>(JobTree.SelectedJobs.Count);

            foreach (EncodeSettingsNode node in JobTree.SelectedJobs) {
                selectedEncodeJobs.Add(node.Settings.EncodeJob);
            }

            return selectedEncodeJobs;
        }

        /// <summary>
        /// Returns null when no job is selected. Otherwise it builds a JobCollection from the
        /// selected jobs, the bStoreReference flag and the single selected tile (null unless
        /// exactly one tile is selected).
        /// </summary>
        public virtual JobCollection GetSelectedJobCollection([MarshalAs(UnmanagedType.U1)] bool bStoreReference)
        {
            List<MEncodeJob> selectedEncodeJobs = GetSelectedEncodeJobs();


            if(selectedEncodeJobs.Count > 0){
                JobCollection jobCollection = new JobCollection(selectedEncodeJobs, bStoreReference, GetSelectedTile());
                return jobCollection;
            }
            return null;
        }

        /// <summary>
        /// Writes the jobs back into the selected nodes in order, so the nth job goes into the nth
        /// selected node. If the counts differ, it returns GX_ERROR. With 3 selected nodes and 2
        /// jobs, two nodes are updated and the leftover node is caught after the loop. With 2 nodes
        /// and 3 jobs, both nodes are updated before the third job finds no node.
        /// </summary>
        public virtual StatusENUM UpdateSelectedJobCollection(IEnumerable<MEncodeJob> geJobs)
        {
            IEnumerator<EncodeSettingsNode> iterSel = ((IEnumerator<EncodeSettingsNode>)(JobTree.SelectedJobs.GetEnumerator()));
            using (IEnumerator<MEncodeJob> jobIter = geJobs.GetEnumerator())
            {
                while(jobIter.MoveNext()){
                    MEncodeJob job = jobIter.Current;
                    // Move in next selected job
                    if(!iterSel.MoveNext()){
                        // return error
                        return StatusENUM.GX_ERROR;
                    }
                    // The settings are replaced first, so the node's name is then read from the
                    // new settings' display name.
                    iterSel.Current.Settings = job.EncodeSettings;
                    // update Name
                    iterSel.Current.Name = job.EncodeSettings.stDisplayName;

                }
            }
            // Check if any selected leftover
            return !iterSel.MoveNext() ? StatusENUM.GX_OK : StatusENUM.GX_ERROR;
        }
        #endregion GetSelectedJobs
    
        /// <summary>
        /// Returns the settings of every job in the tree. When Globals.Form1RequiresInvoke reports
        /// true, the method calls itself again through Invoke on the main form and returns that
        /// result, so the tree is read on that form's thread.
        /// </summary>
        public List<IGxEncodeSettings> GetAllJobs()
        {
            if (Globals.Form1RequiresInvoke())
            {
                GetAllJobsCallback m = new GetAllJobsCallback(GetAllJobs);
                return (List<IGxEncodeSettings>)Globals.GetForm1().Invoke(m);
            }

            List<IGxEncodeSettings> settings = new List<IGxEncodeSettings>(JobTree.GetAllJobs().Count);
            foreach (EncodeSettingsNode node in JobTree.GetAllJobs()) {
                settings.Add(node.Settings);
            }
            return settings;
        }

        /// <summary>
        /// Returns false as soon as a selected job is a lidar job. When nothing is selected the
        /// loop finds nothing, so the result is true.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool AreRasterJobsSelected()
        {
            foreach (EncodeSettingsNode node in JobTree.SelectedJobs) {
                if (node != null && node.Settings.EncodeJob.IsLidarJob) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Mirror of AreRasterJobsSelected: any selected raster job makes the result false, and an
        /// empty selection gives true.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool AreLidarJobsSelected()
        {
            foreach (EncodeSettingsNode node in JobTree.SelectedJobs) {
                if (node != null && node.Settings.EncodeJob.IsRasterJob) {
                    return false;
                }
            }
            return true;
        }

        public EncodeSettings GetSelectedJob()
        {
            // Returns the settings only when exactly one job is selected and its node exists;
            // otherwise it returns null.
            return ((GetNumSelected() == 1 && JobTree.SelectedJobs[0] != null) ? (EncodeSettings)JobTree.SelectedJobs[0].Settings : null);
        }

        /// <summary>
        /// Looks up the node for iJobID in the tree and returns null when no node is found.
        /// </summary>
        public EncodeSettings GetJobA(int iJobID)
        {
            EncodeSettingsNode node = JobTree.GetNode(iJobID);
            return (node != null ? (EncodeSettings)node.Settings : null);
        }

        public MEncodeJob GetSelectedEncodeJob()
        {
            // Like GetSelectedJob, but returns the engine job, and it also returns null when the
            // single selected node has no settings.
            return ((GetNumSelected() == 1 && JobTree.SelectedJobs[0] != null && JobTree.SelectedJobs[0].Settings != null) ? JobTree.SelectedJobs[0].Settings.EncodeJob : null);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool UpdateSelectedJob(MEncodeJob job, [MarshalAs(UnmanagedType.U1)] bool updateTree)
        {
            EncodeSettings settings = null;
            // Works only with exactly one selected job. The node takes the given job's settings,
            // the tile children are rebuilt when updateTree is set, and the method returns true;
            // any other selection returns false and changes nothing.
            if(GetNumSelected() == 1 && JobTree.SelectedJobs[0] != null)
            {
                settings = (EncodeSettings)job.EncodeSettings;
                JobTree.SelectedJobs[0].Settings = settings;
                if(updateTree)
                    UpdateMosaicNodeTiles(JobTree, ref settings, true);
                return true;
            }
            return false;
        }

        public void QuerySelectedJobs()
        {
            // Queries every selected job under a wait cursor and shows each job's name in the
            // status bar. A failed query shows a warning only while the job's
            // bShowQueryImageFailure is true; the flag is then cleared, so each failure is
            // reported once until ResetImageQuery sets it again.
            const bool bShowFailure = true;
            EncodeSettings settings = null;
            string stMessage = null;
            string stAddendum = null;

            using (KeplerWaitCursor NewIBeam = new KeplerWaitCursor())
            {
                settings = null;
                stAddendum = null;
                foreach (IGxEncodeSettings setting in GetSelectedJobs()) {
                    settings = (EncodeSettings)setting;
                    if (settings == null) {
                        continue;
                    }
                    Globals.SetStatusMessage(string.Format(Strings.GetString("SB_INITIALIZING_JOB"), settings.stDisplayName));
                    // The addendum is reset for each job, so error text from one job is never
                    // appended to the next job's message.
                    stAddendum = "";
                    if (Module1.bbk(ref settings, ref stAddendum) == StatusENUM.GX_ERROR)
                    {
                        if (settings.bShowQueryImageFailure == bShowFailure)
                        {
                            stMessage = string.Format(Strings.GetString("COULDNT_QUERY_IMAGE"), settings.stDisplayName);
                            // The extra error text is added after a blank line only when the query
                            // returned some.
                            if (stAddendum.Length > 0)
                                stMessage = string.Format("{0}\n\n{1}", stMessage, stAddendum);
                            Globals.ShowMessageBox(stMessage, Strings.GetString("MSGBOX_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            settings.bShowQueryImageFailure = false;
                        }
                    }
                }
                // The status bar is emptied after the loop, including when no job was selected.
                Globals.SetStatusMessage("");
            }

        }

        /// <summary>
        /// returns the selected tile if one and only one tile is selected
        /// otherwise returns null, even if the MEncodJob has tiles
        /// </summary>
        /// <returns></returns>
        public MDataSource GetSelectedTile()
        {
            int index;
            MDataSource source = null;
            // Acts only when exactly one tile is selected. That tile is looked up among the
            // children of the first selected job, and a tile that is not found there leaves the
            // result null.
            if (JobTree.SelectedTiles.Count == 1)
            {
                TileNode tile = JobTree.SelectedTiles[0];
                EncodeSettingsNode selectedJob = JobTree.SelectedJobs[0];
                MEncodeJob job = selectedJob.Settings.EncodeJob;
                index = selectedJob.Children.IndexOf(tile);
                if (index > -1)
                {
                    // Tree positions run opposite to data-source order, because
                    // UpdateMosaicNodeTiles builds the tiles from the last source child to the
                    // first. With 4 children, tree position 0 maps to Sources[3] and position 3
                    // maps to Sources[0].
                    index = selectedJob.Children.Count - index - 1;
                    // A raster mosaic source is tried first, then a lidar mosaic source; any other
                    // data source leaves the result null.
                    MMosaicRasterSource raster = job.DataSource as MMosaicRasterSource;
                    if (raster != null)
                    {
                        source = (MDataSource)raster.Sources[index];
                    }
                    else
                    {
                        MMosaicLidarSource lidar = job.DataSource as MMosaicLidarSource;
                        if (lidar != null)
                        {
                            source = (MDataSource)lidar.Sources[index];
                        }
                    }
                }
            }
            return source;
        }

#region Label Edit Functions

        public void BeforeLabelEdit(System.Object sender, System.Windows.Forms.LabelEditEventArgs e)
        {
            // Marks a label edit as begun, which makes EnableRemove report false.
            m_bEditing = true;
        }

#endregion


        [return: MarshalAs(UnmanagedType.U1)]
        public bool JobListPaste(ref ArrayList listItems)
        {
            // Adds a copy of each EncodeSettings in listItems to the tree and then rebuilds that
            // copy's tile children. It stops at the first add that fails and returns false, and
            // copies added before that point stay in the tree. Every item must be an
            // EncodeSettings, or the cast throws.
            IEnumerator iter;
            bool bSuccess = true;
            EncodeSettings pNew = null;
            for (iter = listItems.GetEnumerator(); iter.MoveNext(); )
            {
                EncodeSettings pSettings = (EncodeSettings)iter.Current;
                pNew  = new EncodeSettings();
                pSettings.CopyTo(ref pNew);
                // The copy's iJobID is set to -1 so it does not keep the ID of the job it was
                // copied from.
                pNew.iJobID = -1;
                bSuccess = AddJobToList(ref pNew, -1, false) == StatusENUM.GX_OK;
                if (!bSuccess)
                    break;
                UpdateMosaicNodeTiles(JobTree, ref pNew, true);
            }

            // The non-generic enumerator is disposed of only when it implements IDisposable.
            if(iter is IDisposable)
                ((IDisposable)iter).Dispose();

            return bSuccess; 
        }



        /// <summary>
        /// A mosaic job is listed only once its tiles are read: its properties come from them.
        /// </summary>
        public static StatusENUM UpdateTiles(ref EncodeSettings settings, ref string stError)
        {
            // A missing data source, or one with no children, fails with a fixed message. Settings
            // whose properties are already initialized return GX_OK without being queried again.
            MDataSource source = settings.EncodeJob.DataSource;
            if (source == null || source.NumChildren == 0)
            {
                stError = "The mosaic has no tiles.";
                return StatusENUM.GX_ERROR;
            }
            if (settings.bImagePropsInitialized)
                return StatusENUM.GX_OK;
            return QueryImage(ref settings, ref stError);
        }

        /// <summary>
        /// Reads the properties of the job's input into its settings (the engine's image query,
        /// Module1.bbk). On failure the settings stay uninitialized and stError tells why.
        /// </summary>
        public static StatusENUM QueryImage(ref EncodeSettings settings, ref string stError)
        {
            return Module1.bbk(ref settings, ref stError);
        }

        public void UpdateTiles()
        {
            // Acts only when exactly one job is selected, and queries it only if its properties
            // are not yet initialized. A failure is reported once per job through
            // bShowQueryImageFailure, as in QuerySelectedJobs.
            const bool bShowFailure = true;
            EncodeSettings settings = null;
            string stMessage = null;
            string stAddendum = null;

            if (JobTree.SelectedJobs.Count == 1) {
                settings = GetSelectedJob();
                if(settings != null) {
                    using (KeplerWaitCursor NewIBeam = new KeplerWaitCursor()) {
                        if(settings.bImagePropsInitialized == false) {
                            Globals.SetStatusMessage(string.Format(Strings.GetString("SB_INITIALIZING_JOB"),settings.stDisplayName));
                            stAddendum = "";
                            if (Module1.bbk(ref settings, ref stAddendum) == StatusENUM.GX_ERROR ) {
                                if(settings.bShowQueryImageFailure == bShowFailure) {
                                    stMessage = (string.Format(Strings.GetString("COULDNT_QUERY_IMAGE"), settings.stDisplayName));
                                    if (stAddendum.Length > 0)
                                        stMessage = string.Format("{0}\n\n{1}", stMessage, stAddendum);

                                    Globals.ShowMessageBox(stMessage, Strings.GetString("MSGBOX_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    settings.bShowQueryImageFailure = false;
                                }
                            }
                        }
                        // The status bar is cleared even when no query was needed.
                        Globals.SetStatusMessage("");
                    }
                }
            }
        }

        #region Selection Procs
        /// <summary>
        /// Setup the selection state based on a jobCollection
        /// </summary>
        /// <param name="settings"> settings to setup the state</param>
        /// <param name="selection">selection to setup</param>
        /// <returns></returns>
        public static StatusENUM SetupSelectionState(JobCollection jobCollection, EncodeSettings settings, SelectionProperties selection)
        {
            // The collection's jobs are copied into a list so that the list overload can be
            // called.
            List<MEncodeJob> selectedObjects = new List<MEncodeJob>(jobCollection.Count);
            foreach(MEncodeJob job in jobCollection) {
                selectedObjects.Add(job);
            }
            return( SetupSelectionState(selectedObjects, settings, selection));
        }

        /// <summary>
        /// Save the current state into the job collection
        /// </summary>
        /// <param name="settings"> settings to setup the state</param>
        /// <param name="selection">selection to setup</param>
        /// <returns></returns>
        public static StatusENUM SaveSelectionState(JobCollection jobCollection, EncodeSettings settings, SelectionProperties selection)
        {
            // Same copy into a list, this time for the list overload of SaveSelectionState.
            List<MEncodeJob> selectedObjects = new List<MEncodeJob>(jobCollection.Count);
            foreach(MEncodeJob job in jobCollection) {
                selectedObjects.Add(job);
            }
            return (SaveSelectionState(selectedObjects, settings, selection));
        }

        /// <summary>
        /// Get the state of what is currently selected into the object
        /// </summary>
        /// <param name="settings">output settings </param>
        /// <param name="selection">the state fill in with selection </param>
        /// <returns></returns>
        public StatusENUM GetSelectionState(ref EncodeSettings settings, ref SelectionProperties selection)
        {
             // Fills settings and selection from the jobs selected right now, using the static
             // list overload.
             return (SetupSelectionState(GetSelectedEncodeJobs(), settings, selection));
        }

        /// <summary>
        /// Take the state of what is currently selected and save it into the encode job
        /// </summary>
        /// <param name="settings">output settings </param>
        /// <param name="selection">the state fill in with selection </param>
        /// <returns></returns>
        public StatusENUM SaveCurrentSettingsToSelection(ref EncodeSettings settings, ref SelectionProperties selection)
        {
             // Saves settings and selection into the jobs selected right now, using the static
             // list overload.
             return (SaveSelectionState(GetSelectedEncodeJobs(), settings, selection));
        }

        /// <summary>
        /// Do AreaOfInterestDialog
        /// </summary>
        /// <param name="bDirty"></param>
        /// <returns></returns>
        public unsafe StatusENUM DoAreaOfInterest(bool *bDirty)
        {
            // Returns GX_ERROR, without writing through bDirty, when area of interest is not
            // enabled or no single job is selected. Otherwise it returns GX_OK, and *bDirty
            // becomes true only when the dialog closes with OK and reports a change. The caller
            // must pass a valid pointer.
            const bool bIsDirty = true;
            AreaOfInterestDlg AoiDlg = null;

            // first thing
            if (!EnableAreaOfInterest())
            {
                return (StatusENUM.GX_ERROR);
            }

            *bDirty = false;

            EncodeSettings settings = GetSelectedJob();
            if (settings == null)
            {
                return (StatusENUM.GX_ERROR);
            }
            // The using block disposes of the dialog on every return path, including the early
            // GX_OK returns.
            using(AreaOfInterestDlg dlg = new AreaOfInterestDlg(settings))
            {
                AoiDlg = dlg;
                if (AoiDlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return (StatusENUM.GX_OK);
                }
                if (AoiDlg.IsDirty() != bIsDirty)
                {
                     return (StatusENUM.GX_OK);
                }
                *bDirty = true;
            }
            return (StatusENUM.GX_OK);
        }

        /// <summary>
        /// Cropping works on one job at a time.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool EnableCropping()
        {
            // The second test also rejects a single selected node whose settings are null.
            return (GetNumSelected() == 1 && GetSelectedJob() != null);
        }

        /// <summary>
        /// One raster job, whose output format can keep an area of interest (MG2 and GeoTIFF
        /// cannot).
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool EnableAreaOfInterest()
        {
            // GetSelectedJob gives null when zero or several jobs are selected, so both cases
            // disable the area of interest.
            EncodeSettings settings = GetSelectedJob();
            if (settings == null || !settings.EncodeJob.IsRasterJob)
                return false;

            TelveLix.EncodeProps.OutputFormatENUM eiFormat = settings.getOutputFormat();
            return (eiFormat != TelveLix.EncodeProps.OutputFormatENUM.OutputFormat_MG2 && eiFormat != TelveLix.EncodeProps.OutputFormatENUM.OutputFormat_GeoTIFF);
        }

        /// <summary>
        /// Raster jobs whose inputs share their number of bands and a colour space that can be
        /// balanced, none of them with an MG2 or GeoTIFF output.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool EnableColorBalance(EncodeSettings settings, SelectionProperties selection)
        {
            // A missing argument or an empty selection disables colour balance before any other
            // test is made.
            if (settings == null || selection == null || selection.iSelectedJobs == 0)
                return false;

            return (settings.EncodeJob.IsRasterJob &&
                    !selection.bHasMG2Jobs && !selection.bHasGeoTIFFJobs &&
                    selection.bAllInputsHaveSameNumberOfBands &&
                    selection.bOutputColorSpacesAreBalanceCompatible);
        }

        /// <summary>
        /// Reads again the properties of the selected jobs, after a change (a crop, new options)
        /// that alters what they output.
        /// </summary>
        public void UpdateSelectedJobsOutputImageProps()
        {
            string stError = null;
            // For each selected job, the data source's cached properties are cleared so that
            // QueryImage reads them again. Nodes without settings or a data source are skipped,
            // and query errors are not reported.
            foreach (EncodeSettingsNode node in JobTree.SelectedJobs) {
                EncodeSettings settings = (EncodeSettings)node.Settings;
                if (settings == null || settings.EncodeJob.DataSource == null)
                    continue;
                settings.EncodeJob.DataSource.clearCachedProps();
                // The error text is reset before each job's query.
                stError = "";
                QueryImage(ref settings, ref stError);
            }
        }

        /// <summary>
        /// Shrinks each column to its header and widens it to its widest value.
        /// </summary>
        public static void ResetListViewWidth(ListView listView)
        {
            if (listView == null)
                return;
            // Each column is first set to width 0, because AdjustListViewWidth only widens. It
            // then grows to fit its header and each item's text in that column; items with fewer
            // subitems are skipped, and SubItems[0] holds the item's own text.
            for (int iColumn = 0; iColumn < listView.Columns.Count; iColumn++)
            {
                listView.Columns[iColumn].Width = 0;
                AdjustListViewWidth(listView, listView.Columns[iColumn].Text, iColumn);
                foreach (ListViewItem item in listView.Items)
                {
                    if (iColumn < item.SubItems.Count)
                        AdjustListViewWidth(listView, item.SubItems[iColumn].Text, iColumn);
                }
            }
        }

        /// <summary>
        /// The XML project that jobs are written into: the project being saved, or the jobs sent
        /// to be encoded.
        /// </summary>
        private static XmlDocument s_xmlProject = null;

        public static XmlDocument NewXMLProject()
        {
            // Replaces any earlier document, so later AddToXMLProject calls write into this new
            // one.
            s_xmlProject = KeplerProject.CreateProjectDocument();
            return s_xmlProject;
        }

        /// <summary>
        /// Writes the job into the XML project. With bCheckSources (before an encode) a job whose
        /// input files are missing is refused with a message.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool AddToXMLProject(ref EncodeSettings job, [MarshalAs(UnmanagedType.U1)] bool bCheckSources)
        {
            // Missing source files are checked only when bCheckSources is set, and such a job is
            // not written.
            if (bCheckSources && Module1.HasMissingSourceFiles(job))
            {
                Globals.ShowErrorMessage(string.Format("{0}:\n{1}", Strings.GetString("ERROR_FILE_DOESNT_EXIST"), job.stDisplayName));
                return false;
            }

            // The project document is created on first use if NewXMLProject has not been called
            // yet.
            if (s_xmlProject == null)
                NewXMLProject();
            try
            {
                KeplerProject.WriteJob(s_xmlProject, job);
            }
            catch (Exception e)
            {
                // The exception text is stored in Globals.ERROR_MESSAGE, a message box is shown
                // only when bCheckSources is set, and false tells the caller the job was not
                // written.
                Globals.ERROR_MESSAGE = e.Message;
                if (bCheckSources)
                    Globals.ShowErrorMessage(job.stDisplayName);
                return false;
            }
            return true;
        }

        public void ResetImageQuery()
        {
            // Marks each selected job's properties as uninitialized, so the next UpdateTiles or
            // UpdateMosaicNodeTiles queries it again, and turns the one-time query failure warning
            // back on.
            foreach (IGxEncodeSettings setting in GetSelectedJobs()) {
                EncodeSettings settings = (EncodeSettings)setting;
                if (settings != null)
                {
                    settings.bImagePropsInitialized = false;
                    settings.bShowQueryImageFailure = true;
                }
            }
        }

        #endregion


        /// <summary>
        /// Queries the job's properties first if they are not initialized, ignoring any error. If
        /// the job is found in the tree and is a mosaic or a composite encode, all its tile
        /// children are discarded and one TileNode is made for each data-source child, and the
        /// method returns GX_OK; any other job returns GX_ERROR.
        /// </summary>
        private static StatusENUM UpdateMosaicNodeTiles(GxJobTreeView tree, ref EncodeSettings curJob, [MarshalAs(UnmanagedType.U1)] bool bIgnoreHandlers)
        {
            int index;
            List<TileNode> tiles_to_add;

            // first check for dirty
            string stTmpMsg = "";
            if (!curJob.bImagePropsInitialized)
            {
                Module1.bbk(ref curJob,ref stTmpMsg);
            }
            EncodeSettingsNode parent = tree.GetNode(curJob);
            if (parent != null && 
                (curJob.EncodeJob.IsMosaicJob ||
                curJob.getEncodeOp() == EncodeProps.EncodeOperationENUM.ENCODE_OP_COMPOSITE))
            {

                // resync with tree
                // nuke all and re make everything
                // as easy as that
                MDataSource data_source = curJob.EncodeJob.DataSource;
                int num_children = data_source.NumChildren;
                tiles_to_add = new List<TileNode>(num_children);

                // The tiles are created from the last source child to the first; GetSelectedTile
                // relies on this order when it maps a tree position back to a source index.
                for (index = num_children - 1; index >= 0; index--)
                {
                    TileNode tile = new TileNode(data_source.getChild(index));
                    tile.Parent = parent;
                    tiles_to_add.Add(tile);
                }

                // Tree handlers are suppressed during the rebuild only when bIgnoreHandlers is
                // set, and are turned back on after the tiles are added.
                tree.IgnoreHandlers = bIgnoreHandlers;
                parent.Children.RemoveAllNodes();
                // The parent job is made the active node before its tiles are added to the tree.
                tree.SetActive(parent);

                foreach (TileNode curTile in tiles_to_add) {
                    tree.AddNode(curTile, false);
                }

                tree.IgnoreHandlers = false;

                return StatusENUM.GX_OK;
            }
            return StatusENUM.GX_ERROR;
        }

        public StatusENUM UpdateMosaicNodeTiles(ref EncodeSettings curJob, [MarshalAs(UnmanagedType.U1)] bool bIgnoreHandlers)
        {
            // Same rebuild, applied to this wrapper's own tree.
            return UpdateMosaicNodeTiles(JobTree, ref curJob, bIgnoreHandlers);
        }
        /// <summary>
        /// Once the state is MULTI_VARY or FALSE it stays there. Any other state becomes TRUE or FALSE
        /// depending on bEquals.
        /// </summary>
        private static void SetMultiStateValue(ref MultiStateENUM eiMultiState, [MarshalAs(UnmanagedType.U1)] bool bEquals)
        {
            // This folds a series of comparisons into one state. Starting from any state other
            // than MULTI_VARY or FALSE, calls with true, true, false, true give TRUE, TRUE, FALSE,
            // FALSE.
            switch (eiMultiState)
            {
                case MultiStateENUM.MULTI_VARY:
                case MultiStateENUM.FALSE:
                    {
                        break;
                    }
                default:
                    {
                        eiMultiState = bEquals ? MultiStateENUM.TRUE : MultiStateENUM.FALSE;
                        break;
                    }

            }
        }
    }
}
