namespace TelveLix.Types
{
    public struct LTIGeomIntPoint
    {
        public int x;
        public int y;
    }

    public struct LTIGeomDblPoint
    {
        public double x;
        public double y;
    }

    public struct LTIGeomIntRect
    {
        public int xMin;
        public int yMin;
        public int xMax;
        public int yMax;
    }

    public struct LTIGeomDblBBox
    {
        public double xMin;
        public double yMin;
        public double xMax;
        public double yMax;

        /// <summary>Copies the engine's box.</summary>
        public unsafe LTIGeomDblBBox(TelveLix.ae* bbox)
        {
            xMin = bbox->xMin;
            yMin = bbox->yMin;
            xMax = bbox->xMax;
            yMax = bbox->yMax;
        }
    }

    /// <summary>The histogram of one band, as a pipeline's histogram handler receives it.</summary>
    public struct ImageHistogram
    {
    }
}
