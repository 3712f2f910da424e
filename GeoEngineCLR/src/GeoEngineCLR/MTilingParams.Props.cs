/*
 * Releases owned native tiling parameters and exposes the tiling settings (method, grid counts,
 * pixel and ground tile sizes) as named native values. Every setter funnels through Set, so
 * PropertyChanged is raised only when SetNativeValue returns true.
 */
using System.ComponentModel;

namespace GeoEngineCLR
{
    public partial class NativeTilingParamsBase
    {
        /// <summary>
        /// Dispose path: frees the owned native parameters (104 bytes, as allocated in create).
        /// </summary>
        private unsafe void hox()
        {
            // Only owned memory is deleted, with the 104-byte size used when it was allocated.
            if (m_ownimp)
                Module1.delete((void*)m_imp, 104UL);
            // Nulled whether owned or not, so the wrapper holds no native pointer afterwards.
            m_imp = null;
        }

        /// <summary>
        /// Finalizer path: the same release.
        /// </summary>
        private void hoy()
        {
            hox();
        }
    }

    public partial class MTilingParams
    {
        public unsafe MethodType Method
        {
            // Kept natively as an int; the cast follows MethodType's numeric values.
            get { return (MethodType)Module1.GetNativeValue<int>(getImp(), "Method"); }
            set { Set("Method", (int)value); }
        }

        public unsafe uint NumRows
        {
            get { return Module1.GetNativeValue<uint>(getImp(), "NumRows"); }
            set { Set("NumRows", value); }
        }

        public unsafe uint NumCols
        {
            get { return Module1.GetNativeValue<uint>(getImp(), "NumCols"); }
            set { Set("NumCols", value); }
        }

        public unsafe uint PixelWidth
        {
            get { return Module1.GetNativeValue<uint>(getImp(), "PixelWidth"); }
            set { Set("PixelWidth", value); }
        }

        public unsafe uint PixelHeight
        {
            get { return Module1.GetNativeValue<uint>(getImp(), "PixelHeight"); }
            set { Set("PixelHeight", value); }
        }

        public unsafe double GeoWidth
        {
            get { return Module1.GetNativeValue<double>(getImp(), "GeoWidth"); }
            set { Set("GeoWidth", value); }
        }

        public unsafe double GeoHeight
        {
            get { return Module1.GetNativeValue<double>(getImp(), "GeoHeight"); }
            set { Set("GeoHeight", value); }
        }

        /// <summary>
        /// Each property hands its value over already in the native field's type: uint for counts
        /// and pixel sizes, double for ground sizes, int for Method.
        /// </summary>
        private unsafe void Set(string name, object value)
        {
            if (Module1.SetNativeValue(getImp(), name, value))
                raise_PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
}
