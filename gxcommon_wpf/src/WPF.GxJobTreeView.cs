using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using gxcommon_wpf.Annotations;
// ReSharper disable ConvertClosureToMethodGroup
// ReSharper disable PossibleNullReferenceException

namespace gxcommon_wpf
{
    /// <summary> Job tree view. </summary>
    public partial class GxJobTreeView : INotifyPropertyChanged
    {
        public IGxMainForm m_MainForm
        {
            get; set;
        }
        private IGxStaticMethods m_StaticMethods
        {
            // The static methods are fetched from the main form on every access, so m_MainForm
            // must be set before any handler or menu action runs.
            get { return m_MainForm.GetStaticMethods(); }
        }

        // ==============================================================

        private TelveLix.TreeControl.RootNode _lidarRoot;
        private TelveLix.TreeControl.RootNode _rasterRoot;

        /// <summary>
        /// This holds mosaics that have had tiles removed but whose engine tile list has not yet
        /// been rebuilt.
        /// </summary>
        private System.Collections.Generic.HashSet<EncodeSettingsNode> MosaicsWithDeletedNodes;
 
        /// <summary>
        /// These are replaced with new list objects on selection changes, so a caller holding an
        /// earlier reference will not see later selections.
        /// </summary>
        public List<EncodeSettingsNode> SelectedJobs;
        public List<TileNode> SelectedTiles;
    
        // ==============================================================

        public GxJobTreeView()
        {
            // All setup waits for Loaded, because GxTreeView and its NodeManager come from the
            // XAML. Until then SelectedJobs, SelectedTiles and the section roots are null, and any
            // member that uses them would throw.
            Loaded += (sender, args) =>
            {
                // Initialize data
                SelectedJobs = new List<EncodeSettingsNode>();
                SelectedTiles = new List<TileNode>();
                MosaicsWithDeletedNodes = new HashSet<EncodeSettingsNode>();
                // Configure data
                TelveLix.TreeControl.Node.SetIsCheckBoxVisible(false);
                // GxTreeView is type TelveLix.TreeControl.LtiTreeView; not the same as DevExpress.Xpf.Grid.LightweightTreeView
                GxTreeView.NodeManager.CollectionNodesDropped += HandleCollectionNodesDropped;
                GxTreeView.NodeManager.CollectionNodesMoved += HandleCollectionNodesMoved;
                GxTreeView.NodeManager.CollectionNodeRemoved += HandleCollectionNodeRemoved;
                GxTreeView.NodeManager.CollectionPendingNodeRemoval += HandleCollectionPendingNodeRemoval;
                GxTreeView.NodeManager.CollectionNodeAdded += HandleCollectionNodeAdded;
                GxTreeView.NodeManager.TreeSelectionChanged += HandleTreeSelectionChanged;

                _lidarRoot = new TelveLix.TreeControl.RootNode {Name = "LiDAR Files"};
                var bitmapImage = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/gxcommon_wpf;component/Resource Files/joblidar.png"));
                // Frozen bitmaps are immutable and can be used from any thread. The icon is
                // read-only after this.
                bitmapImage.Freeze();
                _lidarRoot.IconSource = bitmapImage;
                // Sections start hidden and become visible when AddNode puts the first job into
                // them.
                _lidarRoot.Visibility = System.Windows.Visibility.Collapsed;

                // Adding relies on the manager's ActiveNode to decide the parent, so the tree root
                // is made active before the two section roots are added under it.
                GxTreeView.NodeManager.ActiveNode = GxTreeView.root;
                _rasterRoot = new TelveLix.TreeControl.RootNode {Name = "Raster Files"};
                bitmapImage = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/gxcommon_wpf;component/Resource Files/jobraster.png"));
                bitmapImage.Freeze();
                _rasterRoot.IconSource = bitmapImage;
                _rasterRoot.Visibility = System.Windows.Visibility.Collapsed;
                // The deal is, your LiDAR job breaks down like this:
                // + GxTreeView.root				TelveLix.TreeControl.RootNode
                // +-+ _lidarRoot					TelveLix.TreeControl.RootNode
                // | +-Node, Node, Node				EncodeSettingsNode
                // +-+ _rasterRoot					TelveLix.TreeControl.RootNode
                // | +-Node, Node, Node				EncodeSettingsNode
                // The root of the tree is sub-divided into two root nodes that manage "LiDAR" and "Raster" nodes
                GxTreeView.root.Children.AddNode(_lidarRoot);
                GxTreeView.root.Children.AddNode(_rasterRoot);
            };
        }

        // ==============================================================

        public bool IgnoreHandlers { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        // ==============================================================

        private void HandleCollectionNodeAdded(object sender,
            TelveLix.TreeControl.CollectionNodeAddedEventArgs e)
        {
            // While IgnoreHandlers is set, added tiles are not pushed to the engine. The caller
            // must then keep the mosaic settings in step itself.
            if (IgnoreHandlers) return;
            var tileNode = e.Source as TileNode;
            if (tileNode?.Parent != null)
            {
                var settingsNode = tileNode.Parent as EncodeSettingsNode;
                // Only tiles added under a mosaic job are registered with the engine. A tile with
                // no parent, or a parent that is not a job node, is ignored.
                if (settingsNode?.Settings.EncodeJob.IsMosaicJob == true)
                {
                    m_StaticMethods.KU_AddTileToMosaic(settingsNode.Settings, tileNode);
                }
            }
        }

        private void HandleCollectionNodeRemoved(object sender,
            TelveLix.TreeControl.CollectionNodeRemovedEventArgs e)
        {
            // does not get fired for _lidarRoot.Children
            if (IgnoreHandlers) return;
            // Any removal, of a job or a tile, marks the document dirty, even when the node was
            // not a mosaic tile.
            m_MainForm.SetDirty(true);
            {
                TileNode tn;
                // Tile removals are not pushed to the engine here. The parent mosaic is recorded
                // and resynced on the next tile-selection change. If the tile's Parent is already
                // null, nothing is recorded.
                if ((tn = e.Source as TileNode) != null)
                {
                    EncodeSettingsNode pn;
                    if ((pn = tn.Parent as EncodeSettingsNode) != null)
                    {
                        MosaicsWithDeletedNodes.Add(pn);
                    }
                }
                else
                {
                    EncodeSettingsNode sn;
                    if ((sn = e.Source as EncodeSettingsNode) != null)
                    {
                        // A removed job is dropped from the pending set, so later processing never
                        // touches a job that is no longer in the tree.
                        MosaicsWithDeletedNodes.Remove(sn);
                    }
                }
            }
            // A section header is hidden once its last job is gone. AddNode shows it again.
            if (_rasterRoot.Children.Count == 0) _rasterRoot.Visibility = System.Windows.Visibility.Collapsed;
            if (_lidarRoot.Children.Count == 0) _lidarRoot.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void HandleCollectionPendingNodeRemoval(object sender,
            TelveLix.TreeControl.CollectionPendingNodeRemovalEventArgs e)
        {
            // need to set ConfirmRemove here
            {
                // The two section roots can never be removed, even through Select All followed by
                // Remove.
                if (e.Source == _lidarRoot || e.Source == _rasterRoot)
                {
                    // never allow this node to be deleted
                    e.ConfirmRemove = false;
                }
                else
                {
                    EncodeSettingsNode sn;
                    if ((sn = e.Source as EncodeSettingsNode) != null)
                    {
                        // A job in any state other than Queued, Running or Paused keeps whatever
                        // ConfirmRemove value it came with.
                        GeoEngineCLR.RunningJobState.StatusType current = sn.CurrentRunState;

                        switch (current)
                        {
                            case GeoEngineCLR.RunningJobState.StatusType.Queued:
                            {
                                var presult = m_StaticMethods.Globals_ShowMessageBox(
                                    Kepler.Strings.GetString("DELETE_QUEUED_JOB_WARNING"),
                                    Kepler.Strings.GetString("MSGBOX_TITLE"), 
                                    System.Windows.Forms.MessageBoxButtons.YesNo, 
                                    System.Windows.Forms.MessageBoxIcon.Exclamation);
                                // Only an explicit Yes confirms removal of a queued job. Closing
                                // the box any other way keeps the job.
                                e.ConfirmRemove = presult == System.Windows.Forms.DialogResult.Yes;
                                // The job may have started while the prompt was open
                                if ((sn.CurrentRunState == GeoEngineCLR.RunningJobState.StatusType.Running) ||
                                    (sn.CurrentRunState == GeoEngineCLR.RunningJobState.StatusType.Paused))
                                {
                                    // The prompt is modal and the queue keeps running behind it,
                                    // so the state is read again after the answer. A Yes never
                                    // removes a job that has meanwhile started or paused.
                                    e.ConfirmRemove = false;
                                }
                                break;
                            }
                            case GeoEngineCLR.RunningJobState.StatusType.Running:
                            case GeoEngineCLR.RunningJobState.StatusType.Paused:
                            {
                                // If is running or paused, immediately set to disallow deletion and let GxView handle the
                                // (de)confirmation.
                                e.ConfirmRemove = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        TileNode tn;
                        if ((tn = e.Source as TileNode) != null)
                        {
                            if (tn.Parent != null)
                            {
                                EncodeSettingsNode pn;
                                if ((pn = tn.Parent as EncodeSettingsNode) != null)
                                {
                                    // A tile cannot be removed while its job is running or paused,
                                    // because the engine is using that tile list.
                                    if ((pn.CurrentRunState == GeoEngineCLR.RunningJobState.StatusType.Running) ||
                                        (pn.CurrentRunState == GeoEngineCLR.RunningJobState.StatusType.Paused))
                                    {
                                        e.ConfirmRemove = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private void HandleCollectionNodesDropped(object sender, TelveLix.TreeControl.CollectionNodesDroppedEventArgs e)
        {
            // 1) Filter out all known auxiliary file extensions
            IList<string> candidates = e.Sources.OfType<string>().Where(x => !GeoEngineCLR.MDataSource.IsKnownAuxiliaryFile(x)).ToList();
            {
                // Dropping only auxiliary files, or no file paths at all, does nothing.
                if (candidates.Count < 1)
                {
                    return;
                }
            }

            // 2) if the target (mouse over) is a mosaic job, just add the file to the job w/o prompting the user
            if (e.Target != null)
            {
                // A drop onto a tile is treated as a drop onto the tile's parent job.
                EncodeSettingsNode settingsNode = e.Target as EncodeSettingsNode ?? e.Target.Parent as EncodeSettingsNode;

                // if the encode job is a mosaic job and the it's not running
                if (settingsNode?.Settings.EncodeJob.IsMosaicJob == true)
                {
                    // Files dropped on a running or paused mosaic are ignored without a message.
                    if ((settingsNode.CurrentRunState == GeoEngineCLR.RunningJobState.StatusType.Running) ||
                        (settingsNode.CurrentRunState == GeoEngineCLR.RunningJobState.StatusType.Paused))
                        return;

                    // AddFilesToMosaic takes no job argument, so the target mosaic is made the
                    // sole selection first. false keeps the clear from being announced.
                    ClearSelection(false);
                    SetSelection(settingsNode);

                    m_MainForm.AddFilesToMosaic(candidates);
                    return;
                }
            }

            // 3) Multiple files were selected for the job.  Prompt the user for mosaic or file jobs
            var vm = new FileDroppedViewModel
            {
                IsMosaic = false
            };

            // A single file skips the prompt. IsMosaic stays false, so it becomes one file job.
            if (candidates.Count > 1)
            {
                var popup = new FilesDroppedPrompt(vm);
                var helper = new System.Windows.Interop.WindowInteropHelper(popup);
                // The prompt is owned by the main window's handle, so it stays on top of that
                // window and is modal to it.
                helper.Owner = m_MainForm.GetHandle();
                // The modal version of the show function runs the message pump internally and only returns
                // once the user has dismissed the popup.
                if (popup.ShowDialog() != true)
                {
                    // Any result other than true, including closing the window, adds nothing.
                    return;
                }
            }

            // Based on the dialog results do the appropriate job
            if (vm.IsMosaic)
            {
                // Every remaining file goes into one new mosaic job.
                m_MainForm.AddMosaicJob(candidates);
            }
            else
            {
                m_MainForm.AddFileJobs(candidates);
            }
        }

        private void HandleCollectionNodesMoved(object sender,
            TelveLix.TreeControl.CollectionNodesMovedEventArgs e)
        {
            m_MainForm.SetDirty(true);
            EncodeSettingsNode target;
            {
                TelveLix.TreeControl.Node tc;
                if ((tc = e.Target as TileNode) != null)
                {
                    target = tc.Parent as EncodeSettingsNode;
                }
                else
                {
                    target = e.Target as EncodeSettingsNode;
                }
            }
            // The tile list is resynced only when the first moved node landed inside the same
            // mosaic it came from. Moves that change parents are left to the add and remove
            // handlers.
            if ((target != null) && target.Settings.EncodeJob.IsMosaicJob &&
                (target == e.NodesMoved[0].Parent))
            {
                // When tiles are rearranged within a mosaic, the ordering in the m_Settings object
                // must be synchronized. This code does that by replacing the tiles rather than the
                // localized calls to AddTile and RemoveTile to prevent index isues
                GeoEngineCLR.IGxEncodeSettings settings = target.Settings;
                // This is the whole child list in tree order after the move. For example, dragging
                // the third tile of [a, b, c] to the top gives [c, a, b], and that array replaces
                // the mosaic's tiles in one call.
                var tiles = new TileNode[target.Children.Count];
                for (int i = 0; i < target.Children.Count; ++i)
                {
                    tiles[i] = target.Children.ElementAt(i) as TileNode;
                }
                // Tile selection is cleared because the tiles it refers to have just been
                // reordered in the engine.
                SelectedTiles.Clear();
                m_StaticMethods.KU_ReplaceTilesInMosaic(settings, tiles);
            }
        }

        private void HandleTreeSelectionChanged(object sender,
            TelveLix.TreeControl.TreeSelectionChangedEventArgs e)
        {
            System.Collections.Generic.HashSet<TelveLix.TreeControl.Node> selection = e.Source.GetSelectionSet();
            var currentJobs = new List<EncodeSettingsNode>();
            var currentTiles = new List<TileNode>();
            var needToProcessTreeSelections = false;
            var needToProcessTileSelections = false;
            GeoEngineCLR.MEncodeJob.Type encodeType = 0;
            {
                // Get the current selected job(s) or tile(s)
                foreach (var node in selection)
                {
                    // mask type of selected node with type of each other
                    {
                        GeoEngineCLR.MEncodeJob.Type temp = encodeType;
                        {
                            EncodeSettingsNode settingsNode;
                            if ((settingsNode = node as EncodeSettingsNode) != null)
                            {
                                temp = settingsNode.Settings.EncodeJob.JobType;
                                {
                                    currentJobs.Add(settingsNode);
                                    if (!SelectedJobs.Contains(settingsNode))
                                    {
                                        needToProcessTreeSelections = true;
                                    }
                                }
                            }
                            else
                            {
                                TileNode tileNode;
                                if ((tileNode = node as TileNode) != null)
                                {
                                    EncodeSettingsNode parentSettingsNode = tileNode.Parent as EncodeSettingsNode;
                                    {
                                        if (!currentJobs.Contains(parentSettingsNode))
                                        {
                                            // A selected tile brings its parent job into the
                                            // current job list. Selecting a tile therefore also
                                            // counts as selecting its mosaic.
                                            currentJobs.Add(parentSettingsNode);
                                        }
                                        if (!SelectedJobs.Contains(parentSettingsNode))
                                        {
                                            needToProcessTreeSelections = true;
                                        }
                                    }
                                    if (!currentTiles.Contains(tileNode))
                                    {
                                        currentTiles.Add(tileNode);
                                    }
                                    if (!SelectedTiles.Contains(tileNode))
                                    {
                                        needToProcessTileSelections = true;
                                    }
                                    // A tile always counts as ImageTileJob, whatever its parent
                                    // job's type.
                                    temp = GeoEngineCLR.MEncodeJob.Type.ImageTileJob;
                                }
                            }
                        }
                        // The first selected node fixes the type. Any later node with a different
                        // type makes the result JobType_CONFLICT, and it stays that way. For
                        // example, a lidar job plus one mosaic tile gives JobLidar then
                        // ImageTileJob, so the result is CONFLICT.
                        if (encodeType == GeoEngineCLR.MEncodeJob.Type.JobType_NONE)
                        {
                            encodeType = temp;
                        }
                        else if (encodeType != temp)
                        {
                            encodeType = GeoEngineCLR.MEncodeJob.Type.JobType_CONFLICT;
                        }
                    }
                }

                // Sometimes there will be a mismatch and the upper conditions will not be met,
                // e.g., selecting one job, selecting a second job, and this time, toggling off
                // the first job. So, now we always force re-evaluation.
                needToProcessTreeSelections = needToProcessTreeSelections || (!(currentJobs.Count == SelectedJobs.Count));
                needToProcessTileSelections = needToProcessTileSelections || (!(currentTiles.Count == SelectedTiles.Count));

                // Focus is pulled back to the tree on every selection change, including changes
                // made from code.
                GxTreeView.Focus();

                // Intermix LiDAR and raster jobs at will
                if (needToProcessTreeSelections)
                {
                    if (currentJobs.Any(t => t.Settings.EncodeJob.IsLidarJob) &&
                        currentJobs.Any(t => t.Settings.EncodeJob.IsRasterJob))
                    {
                        // OK, we have both raster and lidar jobs mixed in the same selection; filter the selection
                        bool targetsRasterNow = SelectedJobs.Any(t => t.Settings.EncodeJob.IsRasterJob);
                        // targetsRasterNow is read from the previous selection before it is
                        // cleared, and the opposite kind is kept. If raster jobs were selected and
                        // a lidar job is ctrl-clicked, only the lidar jobs remain. Passing false
                        // keeps the clear from being announced while the selection is rebuilt.
                        ClearSelection(false);
                        foreach (var it in currentJobs)
                        {
                            if ((targetsRasterNow && it.Settings.EncodeJob.IsLidarJob) ||
                                (!targetsRasterNow && it.Settings.EncodeJob.IsRasterJob))
                            {
                                SetSelection(it);
                            }
                        }
                    }
                    else
                    {
                        // The current lists replace the stored ones only when no lidar/raster
                        // filtering happened.
                        SelectedJobs = currentJobs;
                    }
                    // The main form is told the combined type even when the selection was
                    // filtered. That type was computed from the unfiltered nodes.
                    m_MainForm.JobListSelectionChanged(encodeType);
                }

                if (needToProcessTileSelections)
                {
                    SelectedTiles = currentTiles;
                    m_MainForm.MosaicTileSelectionChanged();
                    // Need to save any mosaic modifications whether by Remove Tile or by crop/scale edits

                    // Process pending collections for tile removal
                    foreach (EncodeSettingsNode mosaic in MosaicsWithDeletedNodes.ToList())
                    {
                        // The loop walks a copy of the set because RemoveSelectedNodes can raise
                        // the removal handler, which takes a job out of MosaicsWithDeletedNodes.
                        // Changing the live set while enumerating it would throw. The set is
                        // emptied only after every pending mosaic is handled.
                        if (mosaic.Children.Count == 0)
                        {
                            // A mosaic whose last tile was removed is dropped as a whole job. It
                            // is selected on its own first, because RemoveSelectedNodes removes
                            // whatever is selected.
                            SetSelection(mosaic);
                            RemoveSelectedNodes();
                        }
                        else
                        {
                            // Every child of a mosaic must be a TileNode here, or Cast throws. The
                            // engine's tile list is rebuilt from the tree in its current order.
                            m_StaticMethods.KU_ReplaceTilesInMosaic(
                                mosaic.Settings,
                                mosaic.Children.Cast<TileNode>().ToArray());
                            // The surviving mosaic is reselected only when it was the only one
                            // with pending deletions. With several, none of them gets selection
                            // focus.
                            if (MosaicsWithDeletedNodes.Count == 1)
                            {
                                SetSelection(mosaic);
                            }
                        }
                    }
                    MosaicsWithDeletedNodes.Clear();
                }
            }

            // The selected item is scrolled into view only for a single job. Multi-selections
            // leave the scroll position alone.
            if (SelectedJobs.Count == 1)
            {
                var tvi = GxTreeView.SelectedItem as System.Windows.Controls.TreeViewItem;
                tvi?.BringIntoView();
            }
        }

        /// <summary> Gets the first selected job node. </summary>
        /// <returns> The first selected job node. </returns>
        public EncodeSettingsNode GetFirstSelectedJobNode()
        {
            if (SelectedJobs.Count > 0)
            {
                return SelectedJobs[0];
            }
            return null;
        }

        /// <summary> Gets a node. </summary>
        /// <param name="settings"> The settings. </param>
        /// <returns> null if it fails, else the node. </returns>
        public EncodeSettingsNode GetNode(GeoEngineCLR.IGxEncodeSettings settings)
        {
            // Every child of the tree root must be a section root and every section child a job
            // node. The foreach casts throw otherwise. Tiles are never searched.
            foreach (TelveLix.TreeControl.RootNode root in GxTreeView.NodeManager.Root.Children)
            {
                foreach (EncodeSettingsNode node in root.Children)
                {
                    // Settings are compared by reference, so only the same settings object
                    // matches.
                    if (node.Settings == settings) return node;
                }
            }
            return null;
        }

        /// <summary> Gets a node. </summary>
        /// <param name="iJobID"> Identifier for the job. </param>
        /// <returns> null if it fails, else the node. </returns>
        public EncodeSettingsNode GetNode(int iJobID)
        {
            foreach (TelveLix.TreeControl.RootNode root in GxTreeView.NodeManager.Root.Children)
            {
                foreach (EncodeSettingsNode node in root.Children)
                {
                    // The first job with a matching id wins. When no job matches, the result is
                    // null.
                    if (node.Settings.iJobID == iJobID) return node;
                }
            }
            return null;
        }


        // ==============================================================
        #region Content/control API


        /// <summary>
        /// Jobs the name exists in list.
        /// </summary>
        /// <param name="InputName">Name of the input.</param>
        /// <returns>True if it finds the specified target in the target </returns>
        public bool JobNameExistsInList(string InputName)
        {
            var result = false;
            // can't use linq because enumerator doesn't have generic type
            foreach (TelveLix.TreeControl.RootNode root in GxTreeView.NodeManager.Root.Children)
            {
                foreach (EncodeSettingsNode node in root.Children)
                {
                    // Names are compared exactly, with case and whitespace significant. The break
                    // leaves only the inner loop, but the result stays true.
                    if (node.Settings.stDisplayName == InputName)
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary> Gets number jobs. </summary>
        /// <returns> The number of jobs </returns>
        public int GetNumJobs()
        {
            // This counts jobs only. Mosaic tiles are not included.
            return _lidarRoot.Children.Count + _rasterRoot.Children.Count;
        }

        /// <summary> Removes the selected nodes. </summary>
        public void RemoveSelectedNodes()
        {
            // this function does check whether the LidarRoot or RasterRoot are actually selected
            GxTreeView.NodeManager.RemoveSelectedNodes();
            // Each section is cleaned separately after the manager, and its header is hidden if it
            // ends up empty.
            _lidarRoot.Children.RemoveSelectedNodes();
            if (_lidarRoot.Children.Count == 0) _lidarRoot.Visibility = System.Windows.Visibility.Collapsed;
            _rasterRoot.Children.RemoveSelectedNodes();
            if (_rasterRoot.Children.Count == 0) _rasterRoot.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary> Removes all nodes. </summary>
        public void RemoveAllNodes()
        {
            // The selection is cleared with notification before the jobs go, so listeners drop
            // references to nodes that are about to be removed.
            ClearSelection();
            _lidarRoot.Children.RemoveAllNodes();
            _rasterRoot.Children.RemoveAllNodes();
        }

        /// <summary> Sets an active. </summary>
        /// <param name="node"> The node. </param>
        public void SetActive(TelveLix.TreeControl.Node node)
        {
            if (node == null)
            {
                _lidarRoot.Children.ActiveNode = null;
                _rasterRoot.Children.ActiveNode = null;
            }
            else
            {
                // Throws unless the node is a job or a tile under a job. For a tile, the section
                // is chosen from the parent job's type.
                EncodeSettingsNode encodeSettingsNode = getEncodeSettingsNode(node);
                if (encodeSettingsNode.Settings.EncodeJob.IsLidarJob)
                {
                    _lidarRoot.Children.ActiveNode = node;
                    _rasterRoot.Children.ActiveNode = null;
                }
                if (encodeSettingsNode.Settings.EncodeJob.IsRasterJob)
                {
                    _lidarRoot.Children.ActiveNode = null;
                    _rasterRoot.Children.ActiveNode = node;
                }
            }
            // Only the section that owns the node keeps an active node. The other section's active
            // node is cleared.
            GxTreeView.NodeManager.ActiveNode = node;
        }

        /// <summary> Adds a node. </summary>
        /// <exception cref="Exception"> Thrown when an exception error condition occurs. </exception>
        /// <param name="node">   The node. </param>
        /// <param name="insert"> true to insert. </param>
        public void AddNode(TelveLix.TreeControl.Node node, bool insert)
        {
            // forces new nodes into existing base nodes
            // only supports adding nodes already setup with a parent or otherwise null parent w/ EncodeSettingsNode.
            if (node.Parent == null)
            {
                EncodeSettingsNode settingsNode = node as EncodeSettingsNode;
                if (settingsNode == null)
                {
                    // A parentless node must be a job. Tiles are only accepted already attached to
                    // their job.
                    throw new Exception("Adding a tile node without a parent!");
                }

                TelveLix.TreeControl.Node saveMgrNode = GxTreeView.NodeManager.ActiveNode;

                if (settingsNode.Settings.EncodeJob.IsLidarJob)
                {
                    TelveLix.TreeControl.Node saveLidarNode = _lidarRoot.Children.ActiveNode;
                    // Both the manager's and the section's active node are pointed at the section
                    // root, so the new job becomes a direct child of that root. Each saved active
                    // node is restored afterwards.
                    GxTreeView.NodeManager.ActiveNode = _lidarRoot;
                    // Hack: Force node to be added to this node since adding
                    // relies on the ActiveNode of each root to determine where to put nodes
                    _lidarRoot.Children.ActiveNode = _lidarRoot;
                    _lidarRoot.Children.AddNode(node, insert);
                    _lidarRoot.Visibility = System.Windows.Visibility.Visible;
                    _lidarRoot.Children.ActiveNode = saveLidarNode;
                }
                else if (settingsNode.Settings.EncodeJob.IsRasterJob)
                {
                    TelveLix.TreeControl.Node saveRasterNode = _rasterRoot.Children.ActiveNode;
                    GxTreeView.NodeManager.ActiveNode = _rasterRoot;
                    // Hack: Force node to be added to this node since adding
                    // relies on the ActiveNode of each root to determine where to put nodes
                    _rasterRoot.Children.ActiveNode = _rasterRoot;
                    _rasterRoot.Children.AddNode(node, insert);
                    _rasterRoot.Visibility = System.Windows.Visibility.Visible;
                    _rasterRoot.Children.ActiveNode = saveRasterNode;
                }
                // A job that is neither lidar nor raster is not added anywhere, but the active
                // node is still restored.
                GxTreeView.NodeManager.ActiveNode = saveMgrNode;
            }
            else
            {
                TileNode tileNode = node as TileNode;
                EncodeSettingsNode settingsNode = node.Parent as EncodeSettingsNode;
                
                // A node that already has a parent must be a tile whose parent is a job node. A
                // job cannot be placed under another node.
                if ((tileNode == null) || (settingsNode == null))
                {
                    throw new Exception("Adding a tile node without a parent or a job node with a parent!");
                }

                TelveLix.TreeControl.Node saveMgrNode = GxTreeView.NodeManager.ActiveNode;

                // Making the parent job active in the manager and in its section directs the tile
                // under that job. insert is passed through unchanged.
                GxTreeView.NodeManager.ActiveNode = settingsNode;
                if (settingsNode.Settings.EncodeJob.IsLidarJob)
                {
                    TelveLix.TreeControl.Node saveLidarNode = _lidarRoot.Children.ActiveNode;
                    _lidarRoot.Children.ActiveNode = settingsNode;
                    _lidarRoot.Children.AddNode(tileNode, insert);
                    _lidarRoot.Children.ActiveNode = saveLidarNode;
                }
                if (settingsNode.Settings.EncodeJob.IsRasterJob)
                {
                    TelveLix.TreeControl.Node saveRasterNode = _rasterRoot.Children.ActiveNode;
                    _rasterRoot.Children.ActiveNode = settingsNode;
                    _rasterRoot.Children.AddNode(tileNode, insert);
                    _rasterRoot.Children.ActiveNode = saveRasterNode;
                }
                GxTreeView.NodeManager.ActiveNode = saveMgrNode;
            }
        }

        /// <summary> Clears a selection. </summary>
        public void ClearSelection()
        {
            ClearSelection(true);
        }

        /// <summary>
        /// Clears the tree view.
        /// </summary>
        /// <param name="notify">if set to <c>true</c> notify.</param>
        public void ClearSelection(bool notify)
        {
            // Both sections are cleared before the manager, and each clear passes the same notify
            // flag.
            _lidarRoot.Children.ClearSelection(notify);
            _rasterRoot.Children.ClearSelection(notify);
            GxTreeView.NodeManager.ClearSelection(notify);
        }

        /// <summary> Sets a selection. </summary>
        /// <param name="node"> The node. </param>
        public void SetSelection(TelveLix.TreeControl.Node node)
        {
            if (node == null)
            {
                _lidarRoot.Children.ClearSelection();
                _rasterRoot.Children.ClearSelection();
                GxTreeView.NodeManager.ClearSelection();
            }
            else
            {
                EncodeSettingsNode encodeSettingsNode = getEncodeSettingsNode(node);
                // The manager is set first, then the owning section. The other section's selection
                // is cleared, so the selection never spans both sections.
                GxTreeView.NodeManager.SetSelection(node);
                if (encodeSettingsNode.Settings.EncodeJob.IsLidarJob)
                {
                    _lidarRoot.Children.SetSelection(node);
                    _rasterRoot.Children.ClearSelection();
                }
                if (encodeSettingsNode.Settings.EncodeJob.IsRasterJob)
                {
                    _rasterRoot.Children.SetSelection(node);
                    _lidarRoot.Children.ClearSelection();
                }
            }
        }

        /// <summary> Sets a selection. </summary>
        /// <param name="nodes"> The nodes. </param>
        public void SetSelection(IEnumerable<EncodeSettingsNode> nodes)
        {
            ClearSelection();
            bool lidarMode = false;
            bool rasterMode = false;
            var selection = new List<TelveLix.TreeControl.Node>();
            foreach (EncodeSettingsNode node in nodes)
            {
                if (node.Settings.EncodeJob.IsLidarJob)
                {
                    if (!lidarMode)
                    {
                        rasterMode = true;
                        selection.Add(node);
                    }
                }
                else if (node.Settings.EncodeJob.IsRasterJob)
                {
                    if (!rasterMode)
                    {
                        lidarMode = true;
                        selection.Add(node);
                    }
                }
            }
            GxTreeView.NodeManager.SetSelection(selection);
            if (lidarMode)
            {
                _rasterRoot.Children.SetSelection(selection);
            }
            else if (rasterMode)
            {
                _lidarRoot.Children.SetSelection(selection);
            }
        }

        /// <summary>
        /// Gets the encode settings node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>EncodeSettingsNode.</returns>
        /// <exception cref="Exception">node is not an EncodeSettingsNode or a TileNode</exception>
        private EncodeSettingsNode getEncodeSettingsNode(TelveLix.TreeControl.Node node)
        {
            // A tile resolves to its parent job. Anything else, or a tile without a job parent,
            // throws.
            EncodeSettingsNode encodeSettingsNode = node as EncodeSettingsNode;
            if (encodeSettingsNode == null)
            {
                TileNode tileNode;
                if ((tileNode = node as TileNode) != null)
                {
                    encodeSettingsNode = tileNode.Parent as EncodeSettingsNode;
                }
            }
            if (encodeSettingsNode == null)
            {
                throw new Exception("node is not an EncodeSettingsNode or a TileNode");
            }
            return encodeSettingsNode;
        }

        /// <summary> Select all jobs. </summary>
        public void SelectAllJobs()
        {
            GxTreeView.NodeManager.SelectAll();
        }

        /// <summary> Gets all jobs. </summary>
        /// <returns> all jobs. </returns>
        public List<EncodeSettingsNode> GetAllJobs()
        {
            var allJobs = new List<EncodeSettingsNode>();
            foreach (TelveLix.TreeControl.RootNode root in GxTreeView.NodeManager.Root.Children)
            {
                foreach (EncodeSettingsNode node in root.Children)
                {
                    allJobs.Add(node);
                }
            }
            return allJobs;
        }

        /// <summary>
        /// Determines whether [any selected job running].
        /// </summary>
        /// <returns><c>true</c> if [any selected job running]; otherwise, <c>false</c>.</returns>
        public bool IsAnySelectedJobRunning()
        {
            // True when the queue reports any selected job's id. An empty selection gives false.
            return SelectedJobs.Any(n => m_StaticMethods.Globals_IsJobInQueue(n.Settings.iJobID));
        }

        /// <summary>
        /// Determines whether [any selected job paused].
        /// </summary>
        /// <returns><c>true</c> if [any selected job paused]; otherwise, <c>false</c>.</returns>
        public bool IsAnySelectedJobPaused()
        {
            return SelectedJobs.Any(n => n.CurrentRunState == GeoEngineCLR.RunningJobState.StatusType.Paused);
        }

        /// <summary> Executes the context menu opening action. </summary>
        /// <param name="sender"> Source of the event. </param>
        /// <param name="e">      Event information. </param>
        // ReSharper disable once IdentifierTypo
        void MyContextMenuOpening(object sender, System.Windows.Controls.ContextMenuEventArgs e)
        {
            // is there a better way to disable wpf commands?
            bool IsAnyJobRunning = IsAnySelectedJobRunning();
            bool IsAnyJobPaused = IsAnySelectedJobPaused();

            // Items are found by header text, so each string here must match the XAML header
            // exactly, including the underscore in "_Edit". Every item must be a Control with a
            // string header.
            foreach (System.Windows.Controls.Control item in (e.Source as System.Windows.FrameworkElement).ContextMenu.Items)
            {
                System.Windows.Controls.MenuItem mi;

                if ((mi = item as System.Windows.Controls.MenuItem) != null)
                {
                    // Only Cut, Copy and Paste are toggled. Select All in this submenu keeps its
                    // current state.
                    if ((string) mi.Header == "_Edit")
                    {
                        foreach (System.Windows.Controls.MenuItem submi in mi.Items)
                        {
                            if ((string) submi.Header == "Cut")
                            {
                                submi.IsEnabled = ((SelectedTiles.Count == 0) && (SelectedJobs.Count > 0) && !IsAnyJobRunning);
                            }
                            else if ((string) submi.Header == "Copy")
                            {
                                submi.IsEnabled = ((SelectedTiles.Count == 0) && (SelectedJobs.Count > 0));
                            }
                            else if ((string) submi.Header == "Paste")
                            {
                                // Paste depends on the clipboard content and is blocked only when
                                // tiles are selected, so it works with no job selected.
                                submi.IsEnabled = (m_StaticMethods.Globals_GetClipboard().EnablePaste() && (SelectedTiles.Count == 0));
                            }
                        }
                    }
                    else if ((string) mi.Header == "Tile Options...")
                    {
                        mi.IsEnabled = ((SelectedTiles.Count == 0) && (SelectedJobs.Count == 1) && !IsAnyJobRunning &&
                                        SelectedJobs[0].Settings.EncodeJob.IsMosaicJob);
                    }
                    else if ((string) mi.Header == "Remove")
                    {
                        mi.IsEnabled = ((SelectedJobs.Count > 0) && !IsAnyJobRunning);
                    }
                    else if ((string) mi.Header == "Cancel")
                    {
                        mi.IsEnabled = (SelectedJobs.Count > 0) && IsAnyJobRunning;
                    }
                    else if ((string) mi.Header == "Pause")
                    {
                        mi.IsEnabled = ((SelectedJobs.Count > 0) &&
                                        IsAnyJobRunning &&
                                        !IsAnyJobPaused);
                    }
                    else if ((string) mi.Header == "Resume")
                    {
                        mi.IsEnabled = ((SelectedJobs.Count > 0) && IsAnyJobPaused);
                    }
                    else if ((string) mi.Header == "Export Job Settings...")
                    {
                        mi.IsEnabled = ((SelectedTiles.Count == 0) && (SelectedJobs.Count == 1));
                    }
                    else if ((string) mi.Header == "NITF Image Segments...")
                    {
                        mi.IsEnabled = (m_MainForm.IsSingleMultiSegmentImageSelected());
                    }
                    else if ((string) mi.Header == "Advanced Options...")
                    {
                        // Advanced options apply only when every selected job is raster.
                        mi.IsEnabled = ((SelectedTiles.Count == 0) && (SelectedJobs.Count > 0) && !IsAnyJobRunning &&
                                        SelectedJobs.All(j =>
                                                         j.Settings.EncodeJob
                                                             .IsRasterJob));
                    }
                    else
                    {
                        // This covers Execute, Job Options and Metadata. It needs at
                        // least one job, no tiles, nothing running, and all selected jobs of one
                        // kind.
                        mi.IsEnabled = ((SelectedTiles.Count == 0) && (SelectedJobs.Count > 0) && !IsAnyJobRunning &&
                                        (SelectedJobs.All(j => j.Settings.EncodeJob.IsLidarJob) ||
                                         SelectedJobs.All(j => j.Settings.EncodeJob.IsRasterJob)));
                    }
                }
            }
        }

        [NotifyPropertyChangedInvocator]
        protected virtual void Notify([CallerMemberName] string propertyName = null)
        {
            // CallerMemberName fills in the calling property's name when none is given.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary> Context menu click execute. </summary>
        /// <param name="sender"> Source of the event. </param>
        /// <param name="e">      Event information. </param>
        private void ContextMenuClickCut(object sender, System.Windows.RoutedEventArgs e)
        {
            m_MainForm.MenuCut_Click(this, null);   //goes back to GxView.MenuCut_Click; can't seem to find target easily
        }

        /// <summary> Context menu click copy. </summary>
        /// <param name="sender"> Source of the event. </param>
        /// <param name="e">      Event information. </param>
        private void ContextMenuClickCopy(object sender, System.Windows.RoutedEventArgs e)
        {
            m_MainForm.MenuCopy_Click(this, null);  //goes back to GxView.MenuCopy_Click; can't seem to find target easily
        }

        /// <summary> Context menu click paste. </summary>
        /// <param name="sender"> Source of the event. </param>
        /// <param name="e">      Event information. </param>
        private void ContextMenuClickPaste(object sender, System.Windows.RoutedEventArgs e)
        {
            m_MainForm.MenuPaste_Click(this, null); //goes back to GxView.MenuPaste_Click; can't seem to find target easily
        }

        /// <summary> Context menu click select all. </summary>
        /// <param name="sender"> Source of the event. </param>
        /// <param name="e">      Event information. </param>
        private void ContextMenuClickSelectAll(object sender, System.Windows.RoutedEventArgs e)
        {
            m_MainForm.MenuSelectAll_Click(this, null); //goes back to GxView.MenuSelectAll_Click; can't seem to find target easily
        }

        /// <summary> Context menu click execute. </summary>
        /// <param name="sender"> Source of the event. </param>
        /// <param name="e">      Event information. </param>
        private void ContextMenuClickExecute(object sender, System.Windows.RoutedEventArgs e)
        {
            m_MainForm.Encode(false);
        }

        /// <summary> Context menu click cancel. </summary>
        /// <param name="sender"> Source of the event. </param>
        /// <param name="e">      Event information. </param>
        private void ContextMenuClickCancel(object sender, System.Windows.RoutedEventArgs e)
        {
            if (System.Windows.Forms.MessageBox.Show(
                Kepler.Strings.GetString("CANCEL_SELECTED_ENCODE"),
                Kepler.Strings.GetString("MSGBOX_TITLE"),
                System.Windows.Forms.MessageBoxButtons.YesNo,
                System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
            {
                // Each selected job is cancelled by id after a single confirmation. Jobs not in
                // the queue are still passed to the queue.
                foreach (EncodeSettingsNode jn in SelectedJobs)
                {
                    m_StaticMethods.Globals_GetJobQueue().CancelEncodeJob(jn.Settings.iJobID);
                }
            }
        }

        /// <summary> Context menu click resume. </summary>
        /// <param name="sender"> Source of the event. </param>
        /// <param name="e">      Event information. </param>
        private void ContextMenuClickResume(object sender, System.Windows.RoutedEventArgs e)
        {
            foreach (EncodeSettingsNode jn in SelectedJobs)
            {
                // Resume and Pause share one queue call. The first argument is false to resume and
                // true to pause.
                m_StaticMethods.Globals_GetJobQueue().PauseEncodeJob(false, jn.Settings.iJobID);
            }
        }

        /// <summary> Context menu click pause. </summary>
        /// <param name="sender"> Source of the event. </param>
        /// <param name="e">      Event information. </param>
        private void ContextMenuClickPause(object sender, System.Windows.RoutedEventArgs e)
        {
            foreach (EncodeSettingsNode jn in SelectedJobs)
            {
                m_StaticMethods.Globals_GetJobQueue().PauseEncodeJob(true, jn.Settings.iJobID);
            }
        }

        /// <summary> Context menu click remove. </summary>
        /// <param name="sender"> Source of the event. </param>
        /// <param name="e">      Event information. </param>
        private void ContextMenuClickRemove(object sender, System.Windows.RoutedEventArgs e)
        {
            m_MainForm.MenuRemove_Click(this, null);    //seems to go straight back to HandleCollectionPendingNodeRemoval
        }

        /// <summary> Context menu click job options. </summary>
        /// <param name="sender"> Source of the event. </param>
        /// <param name="e">      Event information. </param>
        private void ContextMenuClickJobOptions(object sender, System.Windows.RoutedEventArgs e)
        {
            m_MainForm.MenuJobOptions_Click(this, null);
        }

        /// <summary> Context menu click advanced options. </summary>
        /// <param name="sender"> Source of the event. </param>
        /// <param name="e">      Event information. </param>
        private void ContextMenuClickAdvancedOptions(object sender, System.Windows.RoutedEventArgs e)
        {
            m_MainForm.MenuAdvancedOptions_Click(this, null);
        }

        /// <summary> Context menu click metadata options. Opens Lidar Metadata if Lidar type. </summary>
        /// <param name="sender"> Source of the event. </param>
        /// <param name="e">      Event information. </param>
        private void ContextMenuClickMetadataOptions(object sender, System.Windows.RoutedEventArgs e)
        {
            // All returns true for an empty selection, so with no jobs the lidar metadata path
            // would be taken. The menu item is disabled in that case.
            if (SelectedJobs.All(j => j.Settings.EncodeJob.IsLidarJob))
            {
                m_MainForm.MenuMetadataLidar_Click(this, null);
            }
            else
            {
                m_MainForm.MenuMetadata_Click(this, null);
            }
        }

        /// <summary> Context menu click tile options. </summary>
        /// <param name="sender"> Source of the event. </param>
        /// <param name="e">      Event information. </param>
        private void ContextMenuClickTileOptions(object sender, System.Windows.RoutedEventArgs e)
        {
            m_MainForm.MenuTileOptions_Click(this, null);
        }

        /// <summary> Context menu click NITF segments. </summary>
        /// <param name="sender"> Source of the event. </param>
        /// <param name="e">      Event information. </param>
        private void ContextMenuClickNITFSegments(object sender, System.Windows.RoutedEventArgs e)
        {
            m_MainForm.MenuNITFSegments_Click(this, null);
        }

        /// <summary>
        /// Context menu click for exporting settings
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ContextMenuClickJobSettings(object sender, System.Windows.RoutedEventArgs e)
        {
            m_MainForm.MenuExportSettings_Click(this, null);
        }

        #endregion
        // ==============================================================
    }
}
