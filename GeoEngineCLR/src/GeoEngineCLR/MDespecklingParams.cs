/*
 * Wraps a pointer to a native DespecklingParams structure in a managed object that can raise
 * property-change notifications. MDespecklingParams.create allocates and sets up a new native
 * structure and marks the wrapper as its owner. MDespecklingParams.wrap adopts a pointer the
 * caller supplies, together with an ownership flag. The base class keeps both the pointer and the
 * flag, and Dispose sends explicit calls to hpe and other calls to hpf.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace GeoEngineCLR
{
    [DefaultMember("Item")]
    public partial class NativeDespecklingParamsBase : MNotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Ownership flag taken from the constructor; this base has no setter for it.
        /// </summary>
        private bool m_ownimp;

        private unsafe TelveLix.DespecklingParams* m_imp;

        public unsafe TelveLix.DespecklingParams* getImp()
        {
            return this.m_imp;
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // Reached from the public Dispose(), which always passes true.
                this.hpe();
            }
            else
            {
                this.hpf();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            // Runs after the native cleanup so the runtime skips finalization for this object.
            GC.SuppressFinalize(this);
        }

        protected unsafe NativeDespecklingParamsBase(TelveLix.DespecklingParams* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
        {
            this.m_ownimp = ownimp;
            this.m_imp = imp;
        }
    }

    [DefaultMember("Item")]
    public partial class MDespecklingParams : NativeDespecklingParamsBase
    {
        public enum DespecklingFormat
        {
            /// <summary>
            /// The member order gives NONE the value 0, DOQ 1 and CCM 2.
            /// </summary>
            NONE,
            DOQ,
            CCM
        }

        public unsafe MDespecklingParams(TelveLix.DespecklingParams* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp) : base(imp, ownimp)
        {
        }

        public unsafe IntPtr getIntPtrImp()
        {
            TelveLix.DespecklingParams* imp = base.getImp();
            // Exposes the same address as an IntPtr for callers that do not use pointers; nothing
            // is copied.
            IntPtr intPtr = new IntPtr((void*)imp);
            return intPtr;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object obj)
        {
            // Anything that is not an MDespecklingParams is passed to DespecklingParamsSame as
            // null.
            return Module1.DespecklingParamsSame(this, obj as MDespecklingParams);
        }

        public static unsafe MDespecklingParams create()
        {
            // Requests 32 bytes; the same size is given to delete if foj throws.
            TelveLix.DespecklingParams* ptr = (TelveLix.DespecklingParams*)Module1.AllocateMemory(32uL);
            TelveLix.DespecklingParams* imp;
            try
            {
                if (ptr != null)
                {
                    // foj runs on the fresh buffer, and its return value becomes the wrapped
                    // pointer.
                    imp = Module1.foj(ptr);
                }
                else
                {
                    imp = null;
                }
            }
            catch
            {
                // Frees the buffer and then rethrows, so a failed setup does not keep the
                // allocation.
                Module1.delete((void*)ptr, 32uL);
                throw;
            }
            // The wrapper is always marked as owner, even when the allocation returned null and
            // the pointer is therefore null.
            return new MDespecklingParams(imp, true);
        }

        public static unsafe MDespecklingParams wrap(TelveLix.DespecklingParams* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
        {
            return new MDespecklingParams(imp, ownimp);
        }
    }
}
