using System.Reflection;
using System.Runtime.InteropServices;

namespace GeoEngineCLR
{
    /// <summary>
    /// A raster view of a LiDAR source (its points gridded into an image), used to preview and crop
    /// point clouds.
    /// </summary>
    [DefaultMember("Item")]
    public class MLidarRasterSource : MRasterSource
    {
        private unsafe TelveLix.LidarRasterSource* m_imp;

        public unsafe MLidarRasterSource(TelveLix.LidarRasterSource* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
            : base((TelveLix.RasterSource*)imp, ownimp)
        {
            m_imp = imp;
        }

        public new unsafe TelveLix.LidarRasterSource* getImp()
        {
            return m_imp;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object obj)
        {
            MLidarRasterSource other = obj as MLidarRasterSource;
            return other != null && !Module1.AreLidarSourcesDifferent(this, other);
        }

        /// <summary>
        /// An owned raster view of the given LiDAR source.
        /// </summary>
        public static unsafe MLidarRasterSource create(MLidarSource source)
        {
            TelveLix.LidarRasterSource* memory = (TelveLix.LidarRasterSource*)Module1.AllocateMemory(184UL);
            bool constructed = false;
            try
            {
                TelveLix.LidarRasterSource* imp = memory == null ? null : Module1.ConstructLidarRasterSource(memory, source);
                constructed = true;
                return new MLidarRasterSource(imp, true);
            }
            finally
            {
                if (!constructed)
                    Module1.delete((void*)memory, 184UL);
            }
        }
    }
}
