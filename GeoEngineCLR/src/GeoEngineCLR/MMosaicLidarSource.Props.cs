using System.Collections.ObjectModel;

namespace GeoEngineCLR
{
    public unsafe partial class MMosaicLidarSource
    {
        /// <summary>
        /// The tiles, in mosaic order.
        /// </summary>
        public ObservableCollection<MLidarSource> Sources
        {
            get { return Module1.GetMosaicTiles<MLidarSource>(getImp()); }
        }

        public void clear()
        {
            Sources.Clear();
        }

        /// <summary>
        /// Reads the tiles of a LiDAR mosaic file; throws Error when the file cannot be read.
        /// </summary>
        public void load(string path)
        {
            Module1.LoadMosaicFile(getImp(), path);
        }

        /// <summary>
        /// Keeps the CRS the tiles were found to share as the mosaic's source CRS.
        /// </summary>
        public void CacheSourceCRS(CoordinateReferenceSystem crs)
        {
            Module1.SetNativeObject(getImp(), "SourceCRS", crs == null ? null : crs.getImp());
        }
    }
}
