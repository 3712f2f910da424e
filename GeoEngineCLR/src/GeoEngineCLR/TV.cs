/*
 * Wraps a native JPEG raster source on top of MSingleRasterSource. JpegRasterSourceHandle keeps
 * the JPEGRasterSource pointer and hides the base getImp, which getIntPtrImp then reports as an
 * IntPtr. create allocates and constructs a native object owned by the new wrapper. wrap takes an
 * existing pointer and the caller's ownership choice, and does not reject null.
 */
namespace GeoEngineCLR
{
    [System.Reflection.DefaultMember("Item")]
    public abstract class JpegRasterSourceHandle : MSingleRasterSource
    {
        private unsafe TelveLix.JPEGRasterSource* m_imp;

        protected unsafe JpegRasterSourceHandle(TelveLix.JPEGRasterSource* imp, bool ownimp)
          : base((TelveLix.SingleRasterSource*) imp, ownimp)
        {
            this.m_imp = imp;
        }

        public new unsafe TelveLix.JPEGRasterSource* getImp()
        {
            return this.m_imp;
        }
    }

    [System.Reflection.DefaultMember("Item")]
    public class MJPEGRasterSource : JpegRasterSourceHandle
    {
        public unsafe MJPEGRasterSource(
          TelveLix.JPEGRasterSource* imp,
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
            // The as cast turns any non-JPEG argument into null before the native comparison.
            return Module1.JpegRasterSourceEquals(this, obj as MJPEGRasterSource);
        }

        public static unsafe MJPEGRasterSource create()
        {
            // The byte count passed here is also passed to delete below; the two must match.
            TelveLix.JPEGRasterSource* memory = (TelveLix.JPEGRasterSource*) Module1.AllocateMemory(232UL);
            bool constructed = false;
            try
            {
                // If allocation yields null, no constructor runs and an owning wrapper around null
                // is returned.
                if (memory != null)
                {
                    TelveLix.JPEGRasterSource* imp = Module1.JpegRasterSourceConstruct(memory);
                    constructed = true;
                    return new MJPEGRasterSource(imp, true);
                }
                TelveLix.JPEGRasterSource* emptyImp = null;
                constructed = true;
                return new MJPEGRasterSource(emptyImp, true);
            }
            finally
            {
                // Only an exception from JpegRasterSourceConstruct leaves the flag false, so only
                // then is the raw block freed here.
                if (!constructed)
                    Module1.delete((void*) memory, 232UL);
            }
        }

        public static unsafe MJPEGRasterSource wrap(
          TelveLix.JPEGRasterSource* imp,
          [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool ownimp)
        {
            return new MJPEGRasterSource(imp, ownimp);
        }
    }
}
