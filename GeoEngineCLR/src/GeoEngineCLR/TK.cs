/*
 * Wraps a native raster sink in two layers. RasterSinkHandle stores the typed RasterSink pointer
 * next to the DataSink pointer handed to MDataSink. MRasterSink adds IntPtr access, native
 * equality and a wrap factory that turns a null native pointer into a null managed object rather
 * than an empty wrapper.
 */
using System.Reflection;

namespace GeoEngineCLR
{
    [DefaultMember("Item")]
    public abstract class RasterSinkHandle : MDataSink
    {
        private unsafe TelveLix.RasterSink* m_imp;

        protected unsafe RasterSinkHandle(TelveLix.RasterSink* imp, bool ownimp)
          : base((TelveLix.DataSink*) imp, ownimp)
        {
            this.m_imp = imp;
        }

        public unsafe TelveLix.RasterSink* getImp()
        {
            return this.m_imp;
        }
    }

    [DefaultMember("Item")]
    public class MRasterSink : RasterSinkHandle
    {
        public unsafe MRasterSink(TelveLix.RasterSink* imp, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool ownimp)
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
            // Anything that is not an MRasterSink is passed to the native comparison as null.
            return Module1.RasterSinkEquals(this, obj as MRasterSink);
        }

        internal static unsafe MRasterSink wrap(TelveLix.RasterSink* imp, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool ownimp)
        {
            // Checking here means this factory never returns a wrapper around a null pointer.
            if (imp == null)
                return null;
            return new MRasterSink(imp, ownimp);
        }
    }
}
