/*
 * Wraps a pointer to a native TilingParams structure in a managed object that can raise
 * property-change notifications. MTilingParams.create allocates and sets up a new native structure
 * that the wrapper owns. MTilingParams.wrap adopts a pointer from the caller, along with its
 * ownership flag. The base class stores the pointer and the flag, and Dispose calls hox when
 * invoked explicitly and hoy otherwise.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace GeoEngineCLR
{
    [DefaultMember("Item")]
    public partial class NativeTilingParamsBase : MNotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Ownership flag from the constructor; this base provides no setter for it.
        /// </summary>
        private bool m_ownimp;

        private unsafe TelveLix.TilingParams* m_imp;

        public unsafe TelveLix.TilingParams* getImp()
        {
            return this.m_imp;
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // The public Dispose() always passes true, so it always ends up here.
                this.hox();
            }
            else
            {
                this.hoy();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            // Skips finalization once the native cleanup has run.
            GC.SuppressFinalize(this);
        }

        protected unsafe NativeTilingParamsBase(TelveLix.TilingParams* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
        {
            this.m_ownimp = ownimp;
            this.m_imp = imp;
        }
    }

    [DefaultMember("Item")]
    public partial class MTilingParams : NativeTilingParamsBase
    {
        public enum MethodType
        {
            /// <summary>
            /// The values are set explicitly, so reordering the members does not change their
            /// numbers.
            /// </summary>
            None = 0,
            Pixel = 1,
            Geo = 2,
            Grid = 3
        }

        public unsafe MTilingParams(TelveLix.TilingParams* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp) : base(imp, ownimp)
        {
        }

        public unsafe IntPtr getIntPtrImp()
        {
            TelveLix.TilingParams* imp = base.getImp();
            // Returns the same address as an IntPtr; the native structure is not copied.
            IntPtr intPtr = new IntPtr((void*)imp);
            return intPtr;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object obj)
        {
            // A non-MTilingParams argument, or null, reaches TilingParamsSame as null.
            return Module1.TilingParamsSame(this, obj as MTilingParams);
        }

        public static unsafe MTilingParams create()
        {
            // Requests 104 bytes; delete below receives the same size.
            TelveLix.TilingParams* ptr = (TelveLix.TilingParams*)Module1.AllocateMemory(104uL);
            TelveLix.TilingParams* imp;
            try
            {
                if (ptr != null)
                {
                    // fog is applied to the new buffer, and its result is the pointer that gets
                    // wrapped.
                    imp = Module1.fog(ptr);
                }
                else
                {
                    imp = null;
                }
            }
            catch
            {
                // Frees the buffer before rethrowing, so a failed setup does not leave the
                // allocation behind.
                Module1.delete((void*)ptr, 104uL);
                throw;
            }
            // Always marked as owner, even when the pointer is null.
            return new MTilingParams(imp, true);
        }

        public static unsafe MTilingParams wrap(TelveLix.TilingParams* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
        {
            return new MTilingParams(imp, ownimp);
        }
    }
}
