/*
 * Wraps a native TIFF raster source on top of MSingleRasterSource. TiffRasterSourceHandle stores
 * the TIFFRasterSource pointer and hides the base getImp, so getIntPtrImp here returns that typed
 * address. create allocates a block, runs the native constructor in it and gives ownership to the
 * wrapper. wrap attaches to any pointer without a null check, so a null pointer yields a wrapper
 * around null.
 */
namespace GeoEngineCLR
{
    [System.Reflection.DefaultMember("Item")]
    public abstract class TiffRasterSourceHandle : MSingleRasterSource
    {
        private unsafe TelveLix.TIFFRasterSource* m_imp;

        protected unsafe TiffRasterSourceHandle(TelveLix.TIFFRasterSource* imp, bool ownimp)
          : base((TelveLix.SingleRasterSource*) imp, ownimp)
        {
            this.m_imp = imp;
        }

        public new unsafe TelveLix.TIFFRasterSource* getImp()
        {
            return this.m_imp;
        }
    }

    [System.Reflection.DefaultMember("Item")]
    public class MTIFFRasterSource : TiffRasterSourceHandle
    {
        public unsafe MTIFFRasterSource(
          TelveLix.TIFFRasterSource* imp,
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
            // Wrappers of other types arrive at TiffRasterSourceEquals as null because of the as
            // cast.
            return Module1.TiffRasterSourceEquals(this, obj as MTIFFRasterSource);
        }

        public static unsafe MTIFFRasterSource create()
        {
            // This size is repeated in the delete call and must stay equal to it.
            TelveLix.TIFFRasterSource* memory = (TelveLix.TIFFRasterSource*) Module1.AllocateMemory(232UL);
            bool constructed = false;
            try
            {
                // A failed allocation skips construction and still returns an owning wrapper, here
                // holding a null pointer.
                if (memory != null)
                {
                    TelveLix.TIFFRasterSource* imp = Module1.TiffRasterSourceConstruct(memory);
                    constructed = true;
                    return new MTIFFRasterSource(imp, true);
                }
                TelveLix.TIFFRasterSource* emptyImp = null;
                constructed = true;
                return new MTIFFRasterSource(emptyImp, true);
            }
            finally
            {
                // The flag is still false only when TiffRasterSourceConstruct throws; once it
                // returns, the owning wrapper holds the block.
                if (!constructed)
                    Module1.delete((void*) memory, 232UL);
            }
        }

        public static unsafe MTIFFRasterSource wrap(
          TelveLix.TIFFRasterSource* imp,
          [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool ownimp)
        {
            return new MTIFFRasterSource(imp, ownimp);
        }
    }
}
