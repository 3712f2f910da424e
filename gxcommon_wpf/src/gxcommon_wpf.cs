/*
 * Provides tree nodes for encode jobs and their tiles, a set of routed UI commands, and a dialog
 * for choosing NITF image segments. Each node installs an IsLegalMove delegate that judges a drop
 * target for that node. A job may be dropped onto a job, or onto a tile of a job, whose raster and
 * lidar flags match its own. A tile may be dropped only onto its current parent job or onto that
 * job's tiles. Setting a job's CurrentRunState swaps its icon and tooltip and raises a
 * notification. GxMultiSegmentSelect edits copies of a source's segment Active flags and writes
 * them back when OK passes its checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.XPath;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Windows;
using System.Windows.Input;
using GeoEngineCLR;
using TelveLix.WpfUtils;
using TelveLix.TreeControl;


namespace gxcommon_wpf
{
    /// <summary>
    /// EncodeSettingsNode - this tree node represents an encode job
    /// </summary>
    public class EncodeSettingsNode : Node
    {
        /// <summary>
        /// Backing field for CurrentRunState. The setter returns early on an unchanged value, so
        /// the constructor's Ready assignment sets an icon and tooltip only when Ready differs from
        /// this field's default value.
        /// </summary>
        private RunningJobState.StatusType _currentRunState;
        public IGxEncodeSettings Settings;
        private readonly IGxMainForm _mainForm;
        public EncodeSettingsNode(IGxEncodeSettings settings, IGxMainForm mainForm) :
            base(true)
        {
            Settings = settings;
            _mainForm = mainForm;

            //Node properties
            Name = settings.stDisplayName;
            // Must follow the Name assignment, because the setter builds the tooltip text from
            // Name.
            CurrentRunState = RunningJobState.StatusType.Ready;

            //LegalMove delegate- this delegate returns true if the drop target is valid
            IsLegalMove = isLegalMove;

            // Double-clicking a job node forwards the same sender and event args to the main
            // form's job options handler.
            DoubleClick += OnDoubleClick;
        }

        private void OnDoubleClick(object sender, MouseButtonEventArgs e)
        {
            _mainForm.MenuJobOptions_Click(sender, e);
        }

        /// <summary>
        /// Update the node's icon based on the state of this encode job.
        /// </summary>
        public RunningJobState.StatusType CurrentRunState
        {
            get
            {
                return _currentRunState;
            }
            set
            {
                // An unchanged state skips reloading the bitmap and raising a notification.
                if (_currentRunState == value)
                {
                    return;
                }
                _currentRunState = value;
                string resourceName = "";
                string statusMsg = string.Format("{0} ", Name);
                switch (_currentRunState)
                {
                    case RunningJobState.StatusType.Ready:
                        resourceName = "jobready.png";
                        statusMsg += "is ready to run but has not been queued.";
                        break;
                    case RunningJobState.StatusType.Queued:
                        resourceName = "jobwaiting.png";
                        statusMsg += "has been queued to run but has not started yet.";
                        break;
                    case RunningJobState.StatusType.Running:
                        resourceName = "jobprocessing.png";
                        statusMsg += "is running.";
                        break;
                    case RunningJobState.StatusType.Paused:
                        resourceName = "jobwaiting.png";
                        statusMsg += "is paused.";
                        break;
                    case RunningJobState.StatusType.Completed:
                        resourceName = "jobcomplete.png";
                        statusMsg += "has completed successfully.";
                        break;
                    case RunningJobState.StatusType.Failed:
                        resourceName = "joberror.png";
                        statusMsg += "has failed. You can try to fix the cause and re-run it.";
                        break;
                    case RunningJobState.StatusType.Canceled:
                        resourceName = "jobnotready.png";
                        statusMsg += "was cancelled. You can re-run it.";
                        break;
                }
                // Load the embedded image - assumes build action is Resource
                BitmapImage db = new BitmapImage(new Uri("pack://application:,,,/" + string.Format("{0};component/", typeof(TileNode).Assembly.GetName().Name) + string.Format("Resource Files/{0}", resourceName)));
                // Freezing makes the WPF bitmap read-only, so it can be shared and used from other
                // threads.
                db.Freeze();
                IconSource = db;
                ToolTipText = statusMsg;
                 
                // The string must stay equal to the property name, or anything keyed on that name
                // will not see the change.
                Notify("CurrentRunState");
            }
        }


        /// <summary>
        /// The drop target is resolved to a job: a job node is used directly, a tile maps to its
        /// parent job, and anything else is rejected. For example, a raster job dragged onto a tile
        /// of a lidar job resolves to that lidar job. Its IsRasterJob differs, so the move is
        /// refused.
        /// </summary>
        private bool isLegalMove(Node dropTarget)
        {
            var encodeNode = dropTarget as EncodeSettingsNode;
            if (encodeNode == null)
            {
                var tile = dropTarget as TileNode;
                if (tile != null)
                {
                    encodeNode = tile.Parent as EncodeSettingsNode;
                }
            }

            //It's not an encodeNode or a tileNode's parent
            if (encodeNode == null)
            {
                return false;
            }

            return encodeNode.Settings.EncodeJob.IsRasterJob == Settings.EncodeJob.IsRasterJob &&
                   encodeNode.Settings.EncodeJob.IsLidarJob == Settings.EncodeJob.IsLidarJob;

        }

        /// <summary>
        /// Casts every child to TileNode, so a child of any other type throws InvalidCastException.
        /// When nothing is multi-selected it returns null rather than an empty list, so callers
        /// must check for null.
        /// </summary>
        public List<TileNode> GetSelectedTiles()
        {
            var items = new List<TileNode>();
            foreach (var c in Children)
            {
                if (((TileNode)c).MyIsMultiSelected)
                {
                    items.Add((TileNode)c);
                }
            }

            if (items.Count == 0)
            {
                items = null;
            }

            return items;
        }

    }

    /// <summary>
    /// TileNode - this tree node represents an encode tile
    /// </summary>
    public class TileNode : Node
    {
        public MDataSource DataSource;

        /// <summary>
        /// A null source leaves DataSource and Name unset, but the drop rule is still installed.
        /// </summary>
        public TileNode(MDataSource source) : base(false)
        {
            if (source != null)
            {
                DataSource = source;
                Name = source.Name;
            }
            //LegalMove delegate- this delegate returns true if the drop target is valid
            IsLegalMove = isLegalMove;
        }

        // This tile can only be dropped into its parent EncodeSetting
        private bool isLegalMove(Node dropTarget)
        {
            // A tile whose parent is not a job node cannot be dropped anywhere.
            var parentNode = Parent as EncodeSettingsNode;
            if (parentNode == null)
            {
                return false;
            }

            var encodeNode = dropTarget as EncodeSettingsNode;
            if (encodeNode == null)
            {
                var tile = dropTarget as TileNode;
                if (tile != null)
                {
                    encodeNode = tile.Parent as EncodeSettingsNode;
                }
            }

            //It's not an encodeNode or a tileNode's parent
            if (encodeNode == null)
            {
                return false;
            }

            // Reference equality, so the tile's own parent job or a sibling tile passes, and any
            // node of another job fails.
            return encodeNode == parentNode;

        }
    }


    /// <summary>
    /// Shared command instances, each given display text, a name and RoutedCommands as owner type.
    /// The fields are public static but not readonly.
    /// </summary>
    public static class RoutedCommands
    {
        public static RoutedUICommand ZoomToMap = new RoutedUICommand("Zoom to Map", "ZoomToMap", typeof(RoutedCommands));
        public static RoutedUICommand Refresh3D = new RoutedUICommand("Refresh 3D Image", "Refresh3D", typeof(RoutedCommands));
        public static RoutedUICommand LidarPreviewerSettings = new RoutedUICommand("Previewer Settings", "LidarPreviewerSettings", typeof(RoutedCommands));
    }




    /// <summary>
    /// Interaction logic for GxMultiSegmentSelect.xaml
    /// </summary>
    public partial class GxMultiSegmentSelect : Window
    {
        private MNITFRasterSource m_ntifRasterSource;
        /// <summary>
        /// DataContext is an array of copies of the source's segments, so edits made through
        /// bindings touch only the copies until OK writes the Active flags back.
        /// </summary>
        public GxMultiSegmentSelect(MNITFRasterSource source)
        {
            m_ntifRasterSource = source;
            this.DataContext = 
                (from x in m_ntifRasterSource.Segments
                 select x.Copy()).ToArray();  // deep copy
            InitializeComponent();
        }

        private void ShowErrorMessage(string message)
        {
            MessageBox.Show(message,
                      "NITF Image Segments",
                      MessageBoxButton.OK,
                      MessageBoxImage.Error);
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Checks run in this order: at least one segment selected, changed flags counted,
            // matching bands and data type required, then flags copied back.
            var emdSegments = m_ntifRasterSource.Segments;
            var segments = this.DataContext as MNITFSegment[];

            // number selected
            int selectionCount =
                    (from x in segments
                     where x.Active
                     select x).Count();

            if (selectionCount == 0)
            {
                ShowErrorMessage("Please select at least one segment");
                return;
            }

            // Zip pairs originals with copies by index, which relies on the copies being built in
            // the same order from Segments. Originals [on, off, off] against copies [on, on, off]
            // give selChangeCount 1.
            int selChangeCount =
                    (from z in emdSegments.Zip(segments, (d, s) => new { e = d, s = s, diff = (d.Active != s.Active) ? 1 : 0 })
                     where z.diff==1
                     select z.diff).Count();

            // The match check runs only when more than one segment is selected and something
            // changed. An unchanged selection is accepted even if its segments differ.
            if (selectionCount > 1 && selChangeCount > 0)
            {
                var firstSelected = (from x in segments where x.Active select x).FirstOrDefault();
                if (firstSelected != null)
                {

                    // Counts active segments whose band count or data type differs from the first
                    // active one. For example, active segments with 3 and 1 bands give 1, so an
                    // error is shown and the window stays open.
                    var countNonMatched = (from x in segments
                                           where x.Active &&
                                           (
                                           x.NumBands != firstSelected.NumBands ||
                                           x.DataType != firstSelected.DataType
                                            )                                    
                                           select x).Count();

                    if (countNonMatched > 0)
                    {
                        ShowErrorMessage("The current selection can not be used because the number of bands or data types do not match");
                        return;
                    }
                }
            }

            if (selChangeCount > 0)
            {
                // Copies flags back by index, which assumes the copy array is as long as
                // emdSegments.
                for (int i = 0; i < emdSegments.Length; i++)
                {
                    emdSegments[i].Active = segments[i].Active;
                }
            }

            // Reports true only when at least one Active flag changed. An OK with no changes
            // returns false, the same as Cancel.
            DialogResult = selChangeCount > 0;
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            this.Close();
        }
    }
}
