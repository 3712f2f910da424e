/*
 * Wraps native encode props, which sit on a raster sink, so MEncodeProps can be passed wherever an
 * MRasterSink is accepted. EncodePropsHandle keeps the typed EncodeProps pointer and hides the
 * base getImp with it. create allocates and constructs a native object that the new wrapper owns.
 * wrap attaches to an existing pointer with ownership chosen by the caller.
 */
namespace GeoEngineCLR
{
    [System.Reflection.DefaultMember("Item")]
    public abstract class EncodePropsHandle : MRasterSink
    {
        private unsafe TelveLix.EncodeProps* m_imp;

        protected unsafe EncodePropsHandle(TelveLix.EncodeProps* imp, bool ownimp)
          : base((TelveLix.RasterSink*) imp, ownimp)
        {
            this.m_imp = imp;
        }

        public new unsafe TelveLix.EncodeProps* getImp()
        {
            return this.m_imp;
        }
    }

    [System.Reflection.DefaultMember("Item")]
    public partial class MEncodeProps : EncodePropsHandle
    {
        public unsafe MEncodeProps(
          TelveLix.EncodeProps* imp,
          [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool ownimp)
          : base(imp, ownimp)
        {
        }

        public unsafe System.IntPtr getIntPtrImp()
        {
            return new System.IntPtr((void*) this.getImp());
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public override bool Equals(object obj)
        {
            return Module1.EncodePropsSame(this, obj as MEncodeProps);
        }

        public static unsafe MEncodeProps create()
        {
            // The same byte count goes to delete in the finally block, so the two must change
            // together.
            TelveLix.EncodeProps* memory = (TelveLix.EncodeProps*) Module1.AllocateMemory(840UL);
            bool constructed = false;
            try
            {
                // When allocation returns null, no construction is attempted and an owning wrapper
                // around a null pointer is returned.
                if (memory != null)
                {
                    TelveLix.EncodeProps* imp = Module1.EncodePropsConstruct(memory);
                    constructed = true;
                    return new MEncodeProps(imp, true);
                }
                TelveLix.EncodeProps* emptyImp = null;
                constructed = true;
                return new MEncodeProps(emptyImp, true);
            }
            finally
            {
                // The flag is set right after EncodePropsConstruct returns, so the block is
                // released only if that call throws; after that the wrapper owns it.
                if (!constructed)
                    Module1.delete((void*) memory, 840UL);
            }
        }

        public static unsafe MEncodeProps wrap(
          TelveLix.EncodeProps* imp,
          [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool ownimp)
        {
            return new MEncodeProps(imp, ownimp);
        }
    }
}
