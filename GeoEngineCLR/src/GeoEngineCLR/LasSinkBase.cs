/*
 * Keeps a LAS-typed pointer to the native sink beside the lidar-sink pointer the base class holds.
 */
using System.Runtime.InteropServices;

namespace GeoEngineCLR
{
    public abstract unsafe partial class LasSinkBase
    {
        protected LasSinkBase(TelveLix.LASLidarSink* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
            : base((TelveLix.LidarSink*)imp, ownimp)
        {
            m_imp = imp;
        }
    }
}
