using System.Runtime.InteropServices;

namespace GeoEngineCLR
{
    public abstract unsafe partial class TxtSourceBase
    {
        protected TxtSourceBase(TelveLix.TXTLidarSource* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
            : base((TelveLix.SingleLidarSource*)imp, ownimp)
        {
            // Stored as the derived pointer type; the base receives the same object cast to
            // SingleLidarSource.
            m_imp = imp;
        }
    }
}
