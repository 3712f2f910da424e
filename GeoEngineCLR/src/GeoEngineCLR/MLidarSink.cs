/*
 * Wraps a native LiDAR sink for managed callers, keeping a LiDAR-typed pointer next to the
 * DataSink pointer that is handed to the base class.
 */
using System.Reflection;
using System.Runtime.InteropServices;

namespace GeoEngineCLR
{
    /// <summary>
    /// An output writing LiDAR points, over a native TelveLix.LidarSink.
    /// </summary>
    [DefaultMember("Item")]
    public abstract class MLidarSink : MDataSink
    {
        /// <summary>
        /// Same address as the pointer given to the base, kept with its LiDAR type so getImp needs
        /// no cast.
        /// </summary>
        private unsafe TelveLix.LidarSink* m_imp;

        protected unsafe MLidarSink(TelveLix.LidarSink* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
            : base((TelveLix.DataSink*)imp, ownimp)
        {
            m_imp = imp;
        }

        public new unsafe TelveLix.LidarSink* getImp()
        {
            return m_imp;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object obj)
        {
            // Anything that is not an MLidarSink reaches the comparison as null through the
            // as-cast.
            return Module1.AreLidarSinksEqual(this, obj as MLidarSink);
        }
    }
}
