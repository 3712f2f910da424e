/*
 * Keeps the MG4 source pointer in m_imp while the base receives it viewed as a SingleLidarSource.
 */
using System.Runtime.InteropServices;

namespace GeoEngineCLR
{
    public abstract unsafe partial class Mg4SourceBase
    {
        protected Mg4SourceBase(TelveLix.MG4LidarSource* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
            : base((TelveLix.SingleLidarSource*)imp, ownimp)
        {
            m_imp = imp;
        }
    }
}
