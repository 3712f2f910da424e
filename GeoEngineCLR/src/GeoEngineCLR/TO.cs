/*
 * Base wrapper for native single raster sources, from which the TIFF, JPEG, RAST, DOQ and RAW
 * wrappers derive. SingleRasterSourceHandle stores the typed SingleRasterSource pointer.
 * MSingleRasterSource adds IntPtr access and native equality, and its FirstPath simply returns
 * Path.
 */
namespace GeoEngineCLR
{
    [System.Reflection.DefaultMember("Item")]
    public abstract class SingleRasterSourceHandle : MRasterSource
    {
        private unsafe TelveLix.SingleRasterSource* m_imp;

        protected unsafe SingleRasterSourceHandle(TelveLix.SingleRasterSource* imp, bool ownimp)
          : base((TelveLix.RasterSource*) imp, ownimp)
        {
            this.m_imp = imp;
        }

        public new unsafe TelveLix.SingleRasterSource* getImp()
        {
            return this.m_imp;
        }
    }

    [System.Reflection.DefaultMember("Item")]
    public partial class MSingleRasterSource : SingleRasterSourceHandle
    {
        /// <summary>
        /// Both fields start at long.MinValue rather than 0, so a zero size or time stays distinct
        /// from the starting value.
        /// </summary>
        private long m_fileSize = long.MinValue;
        private long m_modifiedTime = long.MinValue;

        public unsafe MSingleRasterSource(
          TelveLix.SingleRasterSource* imp,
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
            // Anything that is not an MSingleRasterSource is passed to the comparison as null.
            return Module1.SingleRasterSourceEquals(this, obj as MSingleRasterSource);
        }

        public override string FirstPath
        {
            get
            {
                return this.Path;
            }
        }
    }
}
