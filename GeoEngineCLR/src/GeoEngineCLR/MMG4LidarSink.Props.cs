/*
 * Exposes the MG4 sink's output settings as properties that read or write a named native value on
 * each access. Nothing is cached here and no change notices are raised.
 */
namespace GeoEngineCLR
{
    public unsafe partial class MMG4LidarSink
    {
        /// <summary>
        /// Points per block of the MG4 output.
        /// </summary>
        public int BlockSize
        {
            get { return Module1.GetNativeValue<int>(getImp(), "BlockSize"); }
            // The value goes straight to the native sink, so it takes effect on the object getImp
            // points to at the time of the call.
            set { Module1.SetNativeValue(getImp(), "BlockSize", value); }
        }

        public int IndexSize
        {
            get { return Module1.GetNativeValue<int>(getImp(), "IndexSize"); }
            set { Module1.SetNativeValue(getImp(), "IndexSize", value); }
        }

        public bool RemoveCustomVLRs
        {
            get { return Module1.GetNativeValue<bool>(getImp(), "RemoveCustomVLRs"); }
            set { Module1.SetNativeValue(getImp(), "RemoveCustomVLRs", value); }
        }

        public bool SplitGPSTime
        {
            get { return Module1.GetNativeValue<bool>(getImp(), "SplitGPSTime"); }
            set { Module1.SetNativeValue(getImp(), "SplitGPSTime", value); }
        }

        /// <summary>
        /// The compression settings the sink owns.
        /// </summary>
        public MCompressionRatioParams CompressionRatio
        {
            // Each read builds a new wrapper with ownimp false over the settings the sink owns, so
            // two reads give distinct wrapper objects over the same native settings.
            get { return new MCompressionRatioParams((TelveLix.CompressionRatioParams*)Module1.GetOwnedNativeObject(getImp(), "CompressionRatio", "CompressionRatioParams"), false); }
        }
    }
}
