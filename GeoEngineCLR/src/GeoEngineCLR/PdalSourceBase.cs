/*
 * Passes the native PDAL lidar source to the base as a single lidar source while keeping its typed
 * pointer in m_imp.
 */
using System.Runtime.InteropServices;

namespace GeoEngineCLR
{
    public abstract unsafe partial class PdalSourceBase
    {
        protected PdalSourceBase(TelveLix.PDALLidarSource* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
            : base((TelveLix.SingleLidarSource*)imp, ownimp)
        {
            m_imp = imp;
        }
    }
}
