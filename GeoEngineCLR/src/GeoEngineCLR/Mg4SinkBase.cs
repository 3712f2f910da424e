/*
 * Keeps the MG4 sink pointer in m_imp while passing it to the base as a general LidarSink.
 */
using System.Runtime.InteropServices;

namespace GeoEngineCLR
{
    public abstract unsafe partial class Mg4SinkBase
    {
        protected Mg4SinkBase(TelveLix.MG4LidarSink* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
            : base((TelveLix.LidarSink*)imp, ownimp)
        {
            m_imp = imp;
        }
    }
}
