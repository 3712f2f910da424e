/*
 * Stores the mosaic pointer in m_imp and hands the base the same object viewed as a LidarSource.
 */
using System.Runtime.InteropServices;

namespace GeoEngineCLR
{
    public abstract unsafe partial class MosaicSourceBase
    {
        protected MosaicSourceBase(MosaicLidarSourceEx* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
            : base((TelveLix.LidarSource*)imp, ownimp)
        {
            m_imp = imp;
        }
    }
}
