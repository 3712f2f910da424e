// Stand-in for the maker's LiDAR SDK (TelveLix.LidarSDK, not available): the extent of a point
// cloud and the point source that reports it. Not the SDK itself.
namespace TelveLix.LidarSDK
{
    public class Interval
    {
        public double min;
        public double max;
    }

    public class Bounds
    {
        public Interval x = new Interval();
        public Interval y = new Interval();
        public Interval z = new Interval();
    }

    /// <summary>An opened point cloud; holds the bounds its reader found.</summary>
    public class PointSource
    {
        private readonly Bounds m_bounds;

        public PointSource(Bounds bounds)
        {
            m_bounds = bounds;
        }

        public Bounds getBounds()
        {
            return m_bounds;
        }
    }
}
