/*
 * Holds a pointer to a native WarpParams structure and an ownership flag for a managed wrapper
 * that can raise property-change notifications. The public Dispose() runs hpg and then skips
 * finalization, while a call with disposing false runs hph.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace GeoEngineCLR
{
    [DefaultMember("Item")]
    public partial class NativeWarpParamsBase : MNotifyPropertyChanged, IDisposable
    {
        private bool m_ownimp;

        private unsafe TelveLix.WarpParams* m_imp;

        public unsafe TelveLix.WarpParams* getImp()
        {
            return this.m_imp;
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.hpg();
            }
            else
            {
                this.hph();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            // Runs after hpg so the runtime does not also finalize this object.
            GC.SuppressFinalize(this);
        }

        protected unsafe NativeWarpParamsBase(TelveLix.WarpParams* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
        {
            this.m_ownimp = ownimp;
            this.m_imp = imp;
        }

        /// <summary>
        /// Replaces the ownership flag passed to the constructor and leaves the pointer unchanged.
        /// </summary>
        public void setOwnImp([MarshalAs(UnmanagedType.U1)] bool value)
        {
            this.m_ownimp = value;
        }
    }
}
