/*
 * Wraps a native DOQ raster source on top of MSingleRasterSource. DoqRasterSourceHandle keeps the
 * DOQRasterSource pointer and hides the base getImp, which getIntPtrImp exposes as an IntPtr.
 * create allocates a block, constructs the native object in it and gives it to an owning wrapper.
 * wrap wraps any pointer, null included, with the ownership the caller passes.
 */
namespace GeoEngineCLR
{
    [System.Reflection.DefaultMember("Item")]
    public abstract class DoqRasterSourceHandle : MSingleRasterSource
    {
        private unsafe TelveLix.DOQRasterSource* m_imp;

        protected unsafe DoqRasterSourceHandle(TelveLix.DOQRasterSource* imp, bool ownimp)
          : base((TelveLix.SingleRasterSource*) imp, ownimp)
        {
            this.m_imp = imp;
        }

        public new unsafe TelveLix.DOQRasterSource* getImp()
        {
            return this.m_imp;
        }
    }

    [System.Reflection.DefaultMember("Item")]
    public class MDOQRasterSource : DoqRasterSourceHandle
    {
        public unsafe MDOQRasterSource(
          TelveLix.DOQRasterSource* imp,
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
            // Any argument that is not an MDOQRasterSource reaches DoqRasterSourceEquals as null.
            return Module1.DoqRasterSourceEquals(this, obj as MDOQRasterSource);
        }

        public static unsafe MDOQRasterSource create()
        {
            // This byte count is given to delete as well, so changing one requires changing the
            // other.
            TelveLix.DOQRasterSource* memory = (TelveLix.DOQRasterSource*) Module1.AllocateMemory(232UL);
            bool constructed = false;
            try
            {
                // Without a block the native constructor is skipped, and an owning wrapper around
                // null is returned.
                if (memory != null)
                {
                    TelveLix.DOQRasterSource* imp = Module1.DoqRasterSourceConstruct(memory);
                    constructed = true;
                    return new MDOQRasterSource(imp, true);
                }
                TelveLix.DOQRasterSource* emptyImp = null;
                constructed = true;
                return new MDOQRasterSource(emptyImp, true);
            }
            finally
            {
                // The block is freed here only when DoqRasterSourceConstruct throws before the
                // flag is set.
                if (!constructed)
                    Module1.delete((void*) memory, 232UL);
            }
        }

        public static unsafe MDOQRasterSource wrap(
          TelveLix.DOQRasterSource* imp,
          [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool ownimp)
        {
            return new MDOQRasterSource(imp, ownimp);
        }
    }
}
