using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace GeoEngineCLR
{
    /// <summary>
    /// A LAS point file input.
    /// </summary>
    [DefaultMember("Item")]
    public class MLASLidarSource : MSingleLidarSource
    {
        private unsafe TelveLix.LASLidarSource* m_imp;

        public unsafe MLASLidarSource(TelveLix.LASLidarSource* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
            : base((TelveLix.SingleLidarSource*)imp, ownimp)
        {
            m_imp = imp;
        }

        public new unsafe TelveLix.LASLidarSource* getImp()
        {
            return m_imp;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object obj)
        {
            return Module1.LasLidarSourceEquals(this, obj as MLASLidarSource);
        }

        /// <summary>
        /// Allocates the native LAS source (120 bytes, the size of the other single LiDAR
        /// sources) and constructs it in place; the wrapper owns it.
        /// </summary>
        public static unsafe MLASLidarSource create()
        {
            TelveLix.LASLidarSource* memory = (TelveLix.LASLidarSource*)Module1.AllocateMemory(120UL);
            bool constructed = false;
            try
            {
                TelveLix.LASLidarSource* imp = memory == null ? null : Module1.GeoEngineCLR_MLASLidarSource_create(memory);
                constructed = true;
                return new MLASLidarSource(imp, true);
            }
            finally
            {
                if (!constructed)
                    Module1.delete((void*)memory, 120UL);
            }
        }
    }
}
