using System.Collections.ObjectModel;

namespace GeoEngineCLR
{
    public partial class MMosaicRasterSource
    {
        /// <summary>
        /// The tiles, in mosaic order.
        /// </summary>
        public unsafe ObservableCollection<MRasterSource> Sources
        {
            get { return Module1.GetMosaicTiles<MRasterSource>(this.getImp()); }
        }

        public void clear()
        {
            Sources.Clear();
        }

        /// <summary>
        /// Reads the tiles of a mosaic file; throws Error when the file cannot be read.
        /// </summary>
        public unsafe void load(string path)
        {
            Module1.LoadMosaicFile(this.getImp(), path);
        }

        /// <summary>
        /// Keeps the CRS the tiles were found to share as the mosaic's source CRS.
        /// </summary>
        public unsafe void CacheSourceCRS(CoordinateReferenceSystem crs)
        {
            Module1.SetNativeObject(this.getImp(), "SourceCRS", crs == null ? null : crs.getImp());
        }

        /// <summary>
        /// Whether the tiles may be in several CRSs (and are reprojected to one).
        /// </summary>
        public unsafe bool MultiCRS
        {
            get { return Module1.GetNativeValue<bool>(this.getImp(), "MultiCRS"); }
            set { Module1.SetNativeValue(this.getImp(), "MultiCRS", value); }
        }

        /// <summary>
        /// Whether the tiles may have several resolutions (and are resampled to one).
        /// </summary>
        public unsafe bool MultiRes
        {
            get { return Module1.GetNativeValue<bool>(this.getImp(), "MultiRes"); }
            set { Module1.SetNativeValue(this.getImp(), "MultiRes", value); }
        }

        public unsafe bool UseAuxXml
        {
            get { return Module1.GetNativeValue<bool>(this.getImp(), "UseAuxXml"); }
            set { Module1.SetNativeValue(this.getImp(), "UseAuxXml", value); }
        }

        public unsafe bool UseWorldFile
        {
            get { return Module1.GetNativeValue<bool>(this.getImp(), "UseWorldFile"); }
            set { Module1.SetNativeValue(this.getImp(), "UseWorldFile", value); }
        }
    }
}
