// Stand-in for the maker's 3D LiDAR viewer library (TelveLix.LidarViewerLib): the viewing canvas
// the main panel shows on its 3D preview page, its viewer and the display properties the program
// sets. It renders no point cloud.
using System.Windows.Controls;

namespace TelveLix.LidarViewerLib
{
    public class LidarViewingCanvas : Canvas
    {
        public LidarViewer LidarViewer { get; } = new LidarViewer();
    }

    public class LidarViewer
    {
        public DisplayProperties DisplayProperties { get; } = new DisplayProperties();
    }

    public class DisplayProperties
    {
        /// <summary>The most points the viewer reads from a cloud.</summary>
        public uint MaxNumPointsToRead { get; set; }
    }
}
