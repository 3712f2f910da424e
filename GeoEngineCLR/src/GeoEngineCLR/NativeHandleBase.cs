using System.Reflection;
using System.Runtime.InteropServices;

namespace GeoEngineCLR
{
    /// <summary>
    /// Keeps the raster-source view of the native pointer for MRasterSource and the classes below
    /// it.
    /// </summary>
    [DefaultMember("Item")]
    public abstract class NativeHandleBase : MDataSource
    {
        private unsafe TelveLix.RasterSource* m_imp;

        protected unsafe NativeHandleBase(TelveLix.RasterSource* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
            : base((TelveLix.DataSource*)imp, ownimp)
        {
            m_imp = imp;
        }

        public new unsafe TelveLix.RasterSource* getImp()
        {
            return m_imp;
        }
    }
}
