using TelveLix.LidarSDK;

namespace GeoEngineCLR
{
    public unsafe partial class MTXTLidarSource
    {
        /// <summary>
        /// The meaning of each text column. The source keeps its own copy.
        /// </summary>
        public PointInfo FieldInfo
        {
            get { return Module1.GeoEngineCLR_MTXTLidarSource_getFieldInfo(getImp()); }
            set { Module1.GeoEngineCLR_MTXTLidarSource_setFieldInfo(getImp(), value); }
        }

        /// <summary>
        /// Lines at the top of the file that hold no points.
        /// </summary>
        public int HeaderOffset
        {
            get { return Module1.GetNativeValue<int>(getImp(), "HeaderOffset"); }
            set { Module1.SetNativeValue(getImp(), "HeaderOffset", value); }
        }
    }
}
