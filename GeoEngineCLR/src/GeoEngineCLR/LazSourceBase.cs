/*
 * Stores the native object twice, as the single-lidar-source pointer passed to the base and as a
 * LAZ-typed pointer here.
 */
using System.Reflection;
using System.Runtime.InteropServices;

namespace GeoEngineCLR
{
    /// <summary>
    /// Keeps a LAZ-typed copy of the pointer for MLAZLidarSource.
    /// </summary>
    [DefaultMember("Item")]
    public abstract class LazSourceBase : MSingleLidarSource
    {
        private unsafe TelveLix.LAZLidarSource* m_imp;

        protected unsafe LazSourceBase(TelveLix.LAZLidarSource* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
            : base((TelveLix.SingleLidarSource*)imp, ownimp)
        {
            m_imp = imp;
        }

        /// <summary>
        /// Hides the base getImp; a call through a base-typed reference gets the base version
        /// instead.
        /// </summary>
        public new unsafe TelveLix.LAZLidarSource* getImp()
        {
            return m_imp;
        }
    }
}
