using System.Reflection;
using System.Runtime.InteropServices;
using TelveLix.LidarSDK;

namespace GeoEngineCLR
{
    /// <summary>
    /// A LiDAR point-cloud input over a native TelveLix.LidarSource.
    /// </summary>
    [DefaultMember("Item")]
    public abstract class MLidarSource : MDataSource
    {
        private unsafe TelveLix.LidarSource* m_imp;

        protected unsafe MLidarSource(TelveLix.LidarSource* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
            : base((TelveLix.DataSource*)imp, ownimp)
        {
            m_imp = imp;
        }

        public new unsafe TelveLix.LidarSource* getImp()
        {
            return m_imp;
        }

        public new MLidarSource copy()
        {
            return (MLidarSource)base.copy();
        }

        /// <summary>
        /// The point reader of the source, with the bounds of its points.
        /// </summary>
        public unsafe PointSource getPointSource()
        {
            return Module1.GetPointSource(m_imp);
        }
    }
}
