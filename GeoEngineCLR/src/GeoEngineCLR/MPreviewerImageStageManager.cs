using System.Reflection;
using TelveLix.RasterViewer;

namespace GeoEngineCLR
{
    /// <summary>
    /// Gives the previewer one tile per input file of a raster source, each read into an image
    /// stage.
    /// </summary>
    [DefaultMember("Item")]
    public class MPreviewerImageStageManager : LTIViewerImageStageManager
    {
        private unsafe global::PreviewerImageStageManager* m_imp;

        private unsafe MPreviewerImageStageManager(global::PreviewerImageStageManager* imp)
            : base((TelveLix.LTIViewerImageStageManager*)imp, true)
        {
            m_imp = imp;
        }

        /// <summary>
        /// Takes over a native manager set up for a source.
        /// </summary>
        public static unsafe MPreviewerImageStageManager wrap(global::PreviewerImageStageManager* imp)
        {
            return imp == null ? null : new MPreviewerImageStageManager(imp);
        }

        private unsafe string[] TilePaths
        {
            get { return Module1.GetNativeValue<string[]>(m_imp, "TilePaths", new string[0]); }
        }

        /// <summary>
        /// Reads the tile's file into the pipeline; nonzero when it cannot be read.
        /// </summary>
        public override unsafe uint openTile(uint tileId, ref Pipeline pipeline)
        {
            TelveLix.LTIImageStage* stage = Module1.OpenImageStage(TilePaths, tileId);
            if (stage == null)
                return Module1.StatusNotReadable;
            pipeline.PushImageReader(stage);
            return 0;
        }

        public override uint closeTile(uint tileId, Pipeline pipeline)
        {
            return 0;
        }

        public override uint getNumTiles()
        {
            return (uint)TilePaths.Length;
        }

        public override uint[] getTileIds()
        {
            uint[] ids = new uint[TilePaths.Length];
            for (uint i = 0; i < ids.Length; i++)
                ids[i] = i;
            return ids;
        }

        public override bool isTileEnabled(uint tileId)
        {
            return tileId < TilePaths.Length;
        }

        public override bool isTileResamplable(uint tileId)
        {
            return true;
        }

        /// <summary>
        /// Later tiles are drawn over earlier ones.
        /// </summary>
        public override uint getTileZOrder(uint tileId)
        {
            return tileId;
        }

        public override uint buildPipeline(uint tileId, Pipeline pipeline)
        {
            return openTile(tileId, ref pipeline);
        }

        /// <summary>
        /// The tiles use no pixel lookup table.
        /// </summary>
        public override int getPixelLookupTableIndex(uint tileId)
        {
            return -1;
        }
    }
}
