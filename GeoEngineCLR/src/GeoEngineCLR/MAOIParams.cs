/*
 * Wraps a pointer to a native AOIParams structure in a managed object that can raise
 * property-change notifications. MAOIParams.create allocates and sets up a new native structure
 * and marks the wrapper as its owner. MAOIParams.wrap adopts a pointer the caller supplies, with
 * whatever ownership flag it is given. The base class holds the pointer and the flag, and Dispose
 * chooses hpc or hpd depending on how it was called.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace GeoEngineCLR
{
    [DefaultMember("Item")]
    public partial class NativeAoiParamsBase : MNotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Ownership flag set by the constructor; setOwnImp can replace it later.
        /// </summary>
        private bool m_ownimp;

        private unsafe TelveLix.AOIParams* m_imp;

        public unsafe TelveLix.AOIParams* getImp()
        {
            return this.m_imp;
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // The public Dispose() passes true and takes the hpc branch; any caller passing false
            // takes hpd instead.
            if (disposing)
            {
                this.hpc();
            }
            else
            {
                this.hpd();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            // Runs after the native cleanup so the runtime does not also queue this object for
            // finalization.
            GC.SuppressFinalize(this);
        }

        protected unsafe NativeAoiParamsBase(TelveLix.AOIParams* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
        {
            this.m_ownimp = ownimp;
            this.m_imp = imp;
        }

        public void setOwnImp([MarshalAs(UnmanagedType.U1)] bool value)
        {
            this.m_ownimp = value;
        }
    }

    [DefaultMember("Item")]
    public partial class MAOIParams : NativeAoiParamsBase
    {
        public enum MaskColorType
        {
            /// <summary>
            /// The order of these members fixes their integer values, starting at 0 for Black.
            /// </summary>
            Black,
            White,
            Background,
            Transparency,
            Custom
        }

        public enum MethodType
        {
            ShiftInner,
            ShiftOuter,
            Weight,
            WeightInner,
            WeightOuter,
            MaskInner,
            MaskOuter
        }

        public unsafe MAOIParams(TelveLix.AOIParams* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp) : base(imp, ownimp)
        {
        }

        public unsafe IntPtr getIntPtrImp()
        {
            TelveLix.AOIParams* imp = base.getImp();
            // Builds an IntPtr from the same address; the structure is not copied and ownership
            // does not change.
            IntPtr intPtr = new IntPtr((void*)imp);
            return intPtr;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object obj)
        {
            // Any argument that is not an MAOIParams, including null, reaches AOIParamsSame as
            // null.
            return Module1.AOIParamsSame(this, obj as MAOIParams);
        }

        public static unsafe MAOIParams create()
        {
            // Requests 56 bytes; delete below is given the same size if setup fails.
            TelveLix.AOIParams* ptr = (TelveLix.AOIParams*)Module1.AllocateMemory(56uL);
            TelveLix.AOIParams* imp;
            try
            {
                if (ptr != null)
                {
                    // guq runs on the new buffer, and the pointer it returns is the one that gets
                    // wrapped.
                    imp = Module1.guq(ptr);
                }
                else
                {
                    imp = null;
                }
            }
            catch
            {
                // If guq throws, the buffer is freed before the exception is rethrown, so it is
                // not left allocated.
                Module1.delete((void*)ptr, 56uL);
                throw;
            }
            // The result owns its pointer. A null allocation still produces a wrapper, but its
            // pointer is null.
            return new MAOIParams(imp, true);
        }

        public static unsafe MAOIParams wrap(TelveLix.AOIParams* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
        {
            // ownimp is stored exactly as given; create always passes true.
            return new MAOIParams(imp, ownimp);
        }
    }
}
