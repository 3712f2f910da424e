// Stand-in for the native image/LiDAR engine (not the engine itself): the native types that
// GeoEngineCLR reaches through pointers. Types the stand-in constructs hold one handle to a
// managed state object (see NativeHeap); the others are only passed around as pointers. Nested
// enums have the members the code uses, with the values of their managed counterparts.
namespace TelveLix
{
    public struct PointInfo { public System.IntPtr handle; }
    public struct AOIParams
    {
        public System.IntPtr handle;
        public enum MaskColorType { Black, White, Background, Transparency, Custom }
        public enum MethodType { ShiftInner, ShiftOuter, Weight, WeightInner, WeightOuter, MaskInner, MaskOuter }
    }
    public struct CompressionRatioParams
    {
        public System.IntPtr handle;
        public enum MethodType { CompressionRatio, TargetFilesize, MLossy, MLossless, METHOD_METRIC }
    }
    public struct DespecklingParams
    {
        public System.IntPtr handle;
        public enum Format { Standard = 1 }
    }
    public struct EncodeProps
    {
        public System.IntPtr handle;
        public enum OutputFormatENUM { OUTPUT_NOTSET, OutputFormat_MG2, OutputFormat_MG3, OutputFormat_MG4R, OutputFormat_MG4L, JPEG2000, OutputFormat_GMLJP2, OutputFormat_GeoTIFF, OutputFormat_NITF, OutputFormat_NITFJP2, OutputFormat_LAS, OutputFormat_LAZ, OutputFormat_BPF }
        public enum EncodeOperationENUM { ENCODE_OP_ENCODE = 1, Encode_ImageMosaic = 2, ENCODE_OP_COMPOSITE = 3, Encode_UpdateBaseTile = 4, Encode_FlattenMosaic = 5, ENCODE_OPERATION_APPEND = 10, OPTIMIZE = 6, METADATA = 7, DESPECKLE = 8, SIMPLEIMAGEMOSAIC = 9 }
        public enum ZoomLevelENUM { }
    }
    public struct LASLidarSink
    {
        public System.IntPtr handle;
        public enum VersionType { LAS_ANY, LAS_1_0, LAS_1_1, LAS_1_2, LAS_1_3, LAS_1_4 }
    }
    public struct LAZLidarSink
    {
        public System.IntPtr handle;
        public enum VersionType { LAS_ANY, LAS_1_0, LAS_1_1, LAS_1_2, LAS_1_3, LAS_1_4 }
    }
    public struct PixelParams
    {
        public System.IntPtr handle;
        public enum AlphaSource { ALPHA_DEFINED, AS_FROM_IMAGE, AS_OPAQUE, AS_USE_NO_DATA_PIXEL }
    }
    public struct RectangleCroppingParams
    {
        public System.IntPtr handle;
        public enum PreferredVisualization { cornerPoint, cornerPointPixels, centerPoint, centerPointPixels }
    }
    public struct ScalingParams
    {
        public System.IntPtr handle;
        public enum MethodType { None, Mag, Geo, Pixel }
    }
    public struct ShapefileCroppingParams
    {
        public System.IntPtr handle;
        public enum CropMode { one_file, separate_file }
    }
    public struct TilingParams
    {
        public System.IntPtr handle;
        public enum MethodType { NoTiling, Pixel, Geo, Grid }
    }
    public struct JobStatus
    {
        public struct Delegate { }
    }
    public struct BMPRasterSource { public System.IntPtr handle; }
    public struct CADRGRasterSource { public System.IntPtr handle; }
    public struct CRS { public System.IntPtr handle; }
    public struct ColorBalancingParams { public System.IntPtr handle; }
    public struct ColorBalancingParamsRef { public System.IntPtr handle; }
    public struct ColorCompositeRasterSource { public System.IntPtr handle; }
    public partial struct CroppingParams { public System.IntPtr handle; }
    public struct CroppingParamsReference { public System.IntPtr handle; }
    public struct CrsRef { public System.IntPtr handle; }
    public struct CrsReference { public System.IntPtr handle; }
    public struct DOQRasterSource { public System.IntPtr handle; }
    public struct DTEDRasterSource { public System.IntPtr handle; }
    public struct DataSink { public System.IntPtr handle; }
    public struct DataSinkReference { public System.IntPtr handle; }
    public struct DataSource { public System.IntPtr handle; }
    public struct DataSourceReference { public System.IntPtr handle; }
    public struct DblPoint { public System.IntPtr handle; }
    public struct DynamicRangeFilterRef { public System.IntPtr handle; }
    public struct ECWRasterSource { public System.IntPtr handle; }
    public struct EmptyRasterSource { public System.IntPtr handle; }
    public struct EncodeJob { public System.IntPtr handle; }
    public partial struct ExpressServerParams { public System.IntPtr handle; }
    public struct ExpressServerParamsReference { public System.IntPtr handle; }
    public struct IMGRasterSource { public System.IntPtr handle; }
    public struct ImageReaderRef { public System.IntPtr handle; }
    public struct ImageReference { public System.IntPtr handle; }
    public struct JPEG2000RasterSource { public System.IntPtr handle; }
    public struct JPEGRasterSource { public System.IntPtr handle; }
    public struct LANRasterSource { public System.IntPtr handle; }
    public struct LAZLidarSource { public System.IntPtr handle; }
    public struct LASLidarSource { public System.IntPtr handle; }
    public struct LidarSink { public System.IntPtr handle; }
    public partial struct LTFileSpec { public System.IntPtr handle; }
    public struct LTIApplyPixelLookupTableFilter { public System.IntPtr handle; }
    public struct LTIDynamicRangeFilter { public System.IntPtr handle; }
    public struct LTIImage { public System.IntPtr handle; }
    public partial struct LTIImageStage { public System.IntPtr handle; }
    public struct LTIImageStageManager2 { public System.IntPtr handle; }
    public partial struct LTIPixel { public System.IntPtr handle; }
    public struct LTIPixelLookupTable { public System.IntPtr handle; }
    public partial struct LTISample { public System.IntPtr handle; }
    public struct LTIViewerImageStageManager { public System.IntPtr handle; }
    public struct LidarImageReader { public System.IntPtr handle; }
    public struct LidarRasterSource { public System.IntPtr handle; }
    public struct LidarSource { public System.IntPtr handle; }
    public struct LidarSourceCollectionRoot { public System.IntPtr handle; }
    public struct LidarSourceHandle { public System.IntPtr handle; }
    public struct LidarSourceRef { public System.IntPtr handle; }
    public struct LookupTableFilterRef { public System.IntPtr handle; }
    public struct LtiPixelRef { public System.IntPtr handle; }
    public struct MG4LidarSink { public System.IntPtr handle; }
    public struct MG4LidarSource { public System.IntPtr handle; }
    public struct MosaicLidarSource { public System.IntPtr handle; }
    public struct MosaicRasterSource { public System.IntPtr handle; }
    public struct MrSIDRasterSource { public System.IntPtr handle; }
    public struct MultipleRasterSource { public System.IntPtr handle; }
    public struct NITFFileMetadataParams { public System.IntPtr handle; }
    public struct NITFImageMetadataParams { public System.IntPtr handle; }
    public struct NITFRasterSource { public System.IntPtr handle; }
    public struct NITFSecurityMetadataParams { public System.IntPtr handle; }
    public struct NITFSegment { public System.IntPtr handle; }
    public struct NativeEntry { public System.IntPtr handle; }
    public struct NativeMosaicRasterSource { public System.IntPtr handle; }
    public struct NativePoint { public System.IntPtr handle; }
    public struct NitfMetadataParamsRef { public System.IntPtr handle; }
    public struct NonUniformColorBalancingParams { public System.IntPtr handle; }
    public struct Object { public System.IntPtr handle; }
    public struct PCIDSKRasterSource { public System.IntPtr handle; }
    public struct PDALLidarSink { public System.IntPtr handle; }
    public struct PDALLidarSource { public System.IntPtr handle; }
    public struct PNGRasterSource { public System.IntPtr handle; }
    public struct Params { public System.IntPtr handle; }
    public struct PasswordStringAllocator { public System.IntPtr handle; }
    public struct PixelParamsRef { public System.IntPtr handle; }
    public struct PointInfoData { public System.IntPtr handle; }
    public struct PointInfoStorage { public System.IntPtr handle; }
    public struct PointSource { public System.IntPtr handle; }
    public struct PointSourceRef { public System.IntPtr handle; }
    public struct RASTRasterSource { public System.IntPtr handle; }
    public struct RAWRasterSource { public System.IntPtr handle; }
    public struct RasterSink { public System.IntPtr handle; }
    public struct RasterSource { public System.IntPtr handle; }
    public struct RasterSourceImageStageManager { public System.IntPtr handle; }
    public struct RasterState { public System.IntPtr handle; }
    public struct RowCacheParams { public System.IntPtr handle; }
    public struct SingleLidarSource { public System.IntPtr handle; }
    public struct SingleRasterSource { public System.IntPtr handle; }
    public struct TIFFRasterSource { public System.IntPtr handle; }
    public struct TXTLidarSource { public System.IntPtr handle; }
    public struct UniformColorBalancingParams { public System.IntPtr handle; }
    public struct WarpParams { public System.IntPtr handle; }
    public struct WarpParamsRef { public System.IntPtr handle; }
    public struct XMLParser { public System.IntPtr handle; }
    public struct ma { public System.IntPtr handle; }
    public struct mm { public System.IntPtr handle; }
    public struct mo { public System.IntPtr handle; }
    public struct mp { public System.IntPtr handle; }
    public struct ms { public System.IntPtr handle; }
    public struct mt { public System.IntPtr handle; }
    public struct mu { public System.IntPtr handle; }
    public struct mv { public System.IntPtr handle; }
    public struct mw { public System.IntPtr handle; }
    public struct mx { public System.IntPtr handle; }
    public struct nl { public System.IntPtr handle; }
    public struct sl { public System.IntPtr handle; }
    public struct tj { public System.IntPtr handle; }
    public struct ur { public System.IntPtr handle; }
}

namespace std
{
    public struct AllocatorCategory { }
    public struct AllocatorPropagationTag { }
    public struct AllocatorTag { }
    public struct BufferBlock { }
    public struct ContainerProxy { }
    public struct ControlBlock { }
    public struct CursorBlock { }
    public struct ExceptionData { }
    public struct FrameBlock { }
    public struct IndexBlock { }
    public struct IntAllocator { }
    public struct IntAllocatorProxy { }
    public struct IntAllocatorSource { }
    public struct IntRawAllocator { }
    public struct IntVectorData { }
    public struct IntVectorValue { }
    public struct IteratorCategory { }
    public struct LidarSourceAllocator { }
    public struct LidarSourceAllocatorProxy { }
    public struct LidarSourceConstIterator { }
    public struct LidarSourceHandleAllocator { }
    public struct LidarSourceIterator { }
    public struct LidarSourceVector { }
    public struct LidarSourceVectorBase { }
    public struct LidarSourceVectorData { }
    public struct LidarSourceVectorPair { }
    public struct LidarSourceVectorValue { }
    public struct NativeEntryAllocator { }
    public struct NativeEntryAllocatorSource { }
    public struct NativeEntryConstIterator { }
    public struct NativeEntryIterator { }
    public struct NativeEntryVector { }
    public struct NativeFileBuffer { }
    public struct NativeSizeType { }
    public struct NativeString { }
    public struct NativeStringAllocator { }
    public struct NativeStringArrayAllocator { }
    public struct NativeStringBase { }
    public struct NativeStringIterator { }
    public struct NativeStringIteratorView { }
    public struct NativeStringVector { }
    public struct NativeStringVectorAllocator { }
    public struct NativeStringVectorIterator { }
    public struct NativeStringVectorView { }
    public struct NativeStringView { public struct _Bxty { } }
    public struct NativeWideString { }
    public struct NativeWideStringAllocator { }
    public struct NativeWideStringBase { }
    public struct NitfSegmentAllocator { }
    public struct NitfSegmentAllocatorSource { }
    public struct NitfSegmentVector { }
    public struct NitfSegmentVectorView { }
    public struct NonUniformAllocator { }
    public struct NonUniformAllocatorProxy { }
    public struct NonUniformParamsAllocator { }
    public struct NonUniformRawAllocator { }
    public struct NonUniformVectorData { }
    public struct NonUniformVectorValue { }
    public struct OwnedValue { }
    public struct PayloadBlock { }
    public struct PropagateTag { }
    public struct ProxyBlock { }
    public struct QueueBlock { }
    public struct SharedStateBase { }
    public struct UniformAllocator { }
    public struct UniformAllocatorProxy { }
    public struct UniformParamsAllocator { }
    public struct UniformRawAllocator { }
    public struct UniformVectorData { }
    public struct UniformVectorValue { }
    public struct ValueTag { }
    public struct WideStringBase { }
    public struct WideStringIterator { }
    public struct WideStringView { public struct _Bxty { } }
    public struct _Any_tag { }
    public struct _Container_base0 { }
    public struct _Container_base12 { }
    public struct _Iterator_base0 { }
    public struct _Iterator_base12 { }
    public struct _Nil { }
    public struct _Really_trivial_ptr_iterator_tag { }
    public struct bn { }
    public struct bo { }
    public struct exception_ptr { }
    public struct ez { }
    public struct fa { }
    public struct fh { }
    public struct fi { }
    public struct fs { }
    public struct k { public struct __l2 { public struct SlotValue { } } }
    public struct l { public struct __l2 { public struct CellValue { } } }
    public struct m { public struct __l2 { public struct TokenValue { } } }
    public struct me { }
    public struct mq { }
    public struct n { public struct __l2 { public struct NodeValue { } } }
    public struct nh { }
    public struct ni { }
    public struct nk { }
    public struct nm { }
    public struct ns { }
    public struct nv { }
    public struct ny { }
    public struct o { public struct __l2 { public struct MarkerValue { } } }
    public struct oh { }
    public struct oj { }
    public struct ok { }
    public struct oy { }
    public struct oz { }
    public struct p { public struct __l2 { public struct RefValue { } } }
    public struct pb { }
    public struct pc { }
    public struct pd { }
    public struct random_access_iterator_tag { }
    public struct ti { }
    public struct tk { }
    public struct tl { }
    public struct tn { }
    public struct to { }
    public struct tq { }
    public struct tr { }
    public struct ts { }
    public struct tt { }
    public struct tu { }
    public struct tv { }
    public struct tw { }
    public struct tx { }
}

public struct SIDEngDataCartridge { public System.IntPtr handle; }
public struct NativeRasterSource { public System.IntPtr handle; }
public struct PreviewerImageStageManager { public System.IntPtr handle; }
public struct CollectionHandle { }
public struct RunningJobHandle { public System.IntPtr handle; }
public struct g { public struct TransactionId { } }
public enum LTIColorSpace { unknownColorSpace = 0, Grayscale = 1, RGB = 2, YIQ = 3, RGBK = 4, CMYK = 5, YIQK = 6, Multispectral = 7 }
public enum LTIDataType { LTI_DATATYPE_INVALID = 0, LTI_DATATYPE_UINT8, LTI_DATATYPE_SINT8, LTI_DATATYPE_UINT16, LTI_DATATYPE_SINT16, LTI_DATATYPE_UINT32, LTI_DATATYPE_SINT32, LTI_DATATYPE_FLOAT32, LTI_DATATYPE_FLOAT64 }
public enum LTIResampleMethod { LTI_RESAMPLE_NONE = 0, LTI_RESAMPLE_NEAREST, LTI_RESAMPLE_BILINEAR, LTI_RESAMPLE_BICUBIC }

namespace GeoEngineCLR
{
    public struct NativeRecord { }
    public struct ls { }
    public struct MosaicLidarSourceEx { public System.IntPtr handle; }
    public struct InProcessJobStatusDelegate { }
}

namespace msclr.interop.details
{
    public struct CharBuffer { }
}

namespace TelveLix.GeoExpress.Utility
{
    public static unsafe class NativeMethods
    {
        /// <summary>
        /// The colour space of the same pixels with the alpha band left out. The stand-in's colour
        /// spaces carry no alpha, so each is its own alpha-free space.
        /// </summary>
        public static LTIColorSpace GetColorSpaceWithoutAlpha(LTIColorSpace colorSpace)
        {
            return colorSpace;
        }

        /// <summary>
        /// The usage-tracking (runtime intelligence) instance; the stand-in has none.
        /// </summary>
        public static void* GetSharedRuntimeIntelligence()
        {
            return null;
        }
    }
}

namespace TelveLix.JobStatusMessages
{
    public enum MessageType : uint
    {
        PauseState = 1,
        CancelState = 2
    }

    /// <summary>
    /// The messages a job sends to its encoder process over a pipe. The stand-in's pipe is a
    /// NativeHeap block whose state is the stream the messages are written to.
    /// </summary>
    public static unsafe class NativeMethods
    {
        /// <summary>
        /// A message: its type, then its value, four bytes each, little-endian.
        /// </summary>
        public static byte[] WrapMessage(MessageType type, uint value)
        {
            byte[] message = new byte[8];
            System.BitConverter.GetBytes((uint)type).CopyTo(message, 0);
            System.BitConverter.GetBytes(value).CopyTo(message, 4);
            return message;
        }

        public static bool WritePipe(void* pipe, byte[] message)
        {
            System.IO.Stream stream = NativeEngine.NativeHeap.State(pipe) as System.IO.Stream;
            if (stream == null)
                return false;
            stream.Write(message, 0, message.Length);
            stream.Flush();
            return true;
        }
    }
}
