namespace GeoEngineCLR
{
    public partial class MNITFRasterSource
    {
        /// <summary>
        /// The image segments of the file, each with its settings.
        /// </summary>
        public unsafe MNITFSegment[] Segments
        {
            get { return Module1.GetNativeArray(getImp(), "Segments", p => new MNITFSegment((TelveLix.NITFSegment*)p, false)); }
        }

        public int NumSegments
        {
            get { return Segments.Length; }
        }

        public MNITFSegment GetSegment(int index)
        {
            return Segments[index];
        }

        /// <summary>
        /// The previewer tile id of the source.
        /// </summary>
        public unsafe int TileId
        {
            get { return Module1.GetNativeValue<int>(getImp(), "TileId"); }
        }
    }
}
