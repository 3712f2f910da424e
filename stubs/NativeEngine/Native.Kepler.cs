// Stand-in for the native engine (not the engine itself): the native types that Kepler.exe names.
// Types only passed around as pointers are empty structs; types the stand-in builds hold one handle to a
// managed state object (NativeHeap) and expose that state to the code that fills it. The preview viewer
// and its overlays are in RasterViewer.cs; the image-server publisher is compiled into Kepler.exe
// (stubs/Kepler/ExpressServerGUIPublisher.cs).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using NativeEngine;

namespace NativeEngine
{
    /// <summary>Status codes the stand-in engine reports; Kepler shows their text from its string table.</summary>
    public static class StatusCodes
    {
        public const uint Success = 0;
        public const uint Failure = 1;
        public const uint FileNotFound = 2;
        public const uint UnsupportedFormat = 3;

        /// <summary>The string-table key of a code's text, or null for a code the stand-in never reports.</summary>
        public static string Key(uint code)
        {
            switch (code)
            {
                case Failure: return "STATUS_FAILURE";
                case FileNotFound: return "STATUS_FILE_NOT_FOUND";
                case UnsupportedFormat: return "STATUS_UNSUPPORTED_FORMAT";
                default: return null;
            }
        }
    }

    public class FileSpecState
    {
        public string Path = "";
    }

    public class ExpressServerParamsState
    {
        public string Server = "";
        public string Catalog = "";
        public string Folder = "";
        public bool Replace;
    }

    /// <summary>An encoding profile: its output format and its named settings.</summary>
    public class ProfileState : ICloneable
    {
        public TelveLix.EncodeProps.OutputFormatENUM OutputFormat;
        public string Name = "";
        public string Description = "";
        public Dictionary<string, string> Values = new Dictionary<string, string>();

        public object Clone()
        {
            ProfileState copy = (ProfileState)MemberwiseClone();
            copy.Values = new Dictionary<string, string>(Values);
            return copy;
        }
    }

    /// <summary>Metadata of a template: user tags (in order) and the image georeferencing.</summary>
    public class MetadataPropsState : ICloneable
    {
        public List<KeyValuePair<string, string>> UserTags = new List<KeyValuePair<string, string>>();
        public string Wkt = "";
        public double XOrigin, YOrigin, XRes, YRes, XRot, YRot, DRMin, DRMax;

        public object Clone()
        {
            MetadataPropsState copy = (MetadataPropsState)MemberwiseClone();
            copy.UserTags = new List<KeyValuePair<string, string>>(UserTags);
            return copy;
        }
    }

    public class ImageStageManagerState
    {
        public IntPtr Image;
    }
}

namespace TelveLix
{
    public enum J2KProgressionOrder { INVALID_ORDER = -1, LRCP = 0, RLCP, RPCL, PCRL, CPRL }

    /// <summary>Tile-part divisions: bit 0 R, bit 1 L, bit 2 C (as the preferences store them).</summary>
    [Flags]
    public enum J2KTilePartFlags { TILEPART_RESPONSIVE = 1, TILEPART_LOCATION = 2, TILEPART_COMPONENT = 4 }

    public struct Nitf
    {
        public enum Format { }
    }

    public struct PrecinctParams { public IntPtr handle; }
    public struct LTIHistogram { public IntPtr handle; }
    public struct LTIShapeDB { public IntPtr handle; }
    public struct dp { }
    public struct dr { }
    public struct ej { }

    public unsafe partial struct CroppingParams
    {
        public enum Type { RECTANGLE, SHAPEFILE }
    }

    public unsafe partial struct LTFileSpec
    {
        public static LTFileSpec* create(string path)
        {
            return (LTFileSpec*)NativeHeap.Attach(NativeHeap.Allocate(24), new FileSpecState { Path = path ?? "" });
        }

        private FileSpecState S { get { fixed (LTFileSpec* p = &this) return NativeHeap.Get<FileSpecState>(p); } }
        public string getPath() { return S.Path; }
    }

    public unsafe partial struct ExpressServerParams
    {
        /// <summary>The server, catalog, folder and replace choice the publisher uses.</summary>
        public ExpressServerParamsState getParams()
        {
            fixed (ExpressServerParams* p = &this)
                return NativeHeap.Get<ExpressServerParamsState>(p);
        }
    }

    public unsafe partial struct LTIPixel
    {
        /// <summary>A pixel of numBands samples of the data type, valued from samples (zero when null).</summary>
        public LTIPixel(LTIColorSpace colorSpace, int numBands, LTIDataType dataType, LTISample* samples)
        {
            PixelState s = new PixelState();
            for (int i = 0; i < numBands; i++)
            {
                LTISample* sample = (LTISample*)NativeHeap.Allocate(8);
                NativeHeap.Attach(sample, new SampleState { DataType = (int)dataType, Value = samples != null ? samples[i].getValue() : 0.0 });
                s.Samples.Add((IntPtr)sample);
            }
            handle = GCHandle.ToIntPtr(GCHandle.Alloc(s));
        }

        public ref LTISample GetSampleRef(int band)
        {
            return ref *getSample((ushort)band);
        }
    }

    public unsafe partial struct LTISample
    {
        public void SetV(double value)
        {
            fixed (LTISample* p = &this)
                NativeHeap.Get<SampleState>(p).Value = value;
        }
    }

    /// <summary>A stage manager holding one image stage.</summary>
    public unsafe struct SimpleImageStageManager
    {
        public IntPtr handle;

        public static SimpleImageStageManager* create()
        {
            return (SimpleImageStageManager*)NativeHeap.Attach(NativeHeap.Allocate(8), new ImageStageManagerState());
        }

        private ImageStageManagerState S { get { fixed (SimpleImageStageManager* p = &this) return NativeHeap.Get<ImageStageManagerState>(p); } }
        public LTIImageStage* getImage() { return (LTIImageStage*)S.Image; }
        public void setImage(LTIImageStage* image) { S.Image = (IntPtr)image; }
    }

    public delegate void ViewerOverlayMouseUpDelegate(int mouseX, int mouseY, double geoX, double geoY, uint flags);
    public delegate bool ViewerOverlayMouseWheelDelegate(int mouseX, int mouseY, double geoX, double geoY, uint flags);
    public delegate void ViewerOverlayMouseDownDelegate(int mouseX, int mouseY, double geoX, double geoY);
    public delegate void ViewerOverlayMouseMoveDelegate(int mouseX, int mouseY, double geoX, double geoY);
    public delegate void ViewerOverlayMouseDragDelegate(int viewerX, int viewerY, double geoX, double geoY);
    public delegate void ViewerOverlayMouseEnterDelegate();
    public delegate void ViewerOverlayMouseLeaveDelegate();
    public delegate void ViewerOverlayDecodeDelegate([MarshalAs(UnmanagedType.U1)] bool bDecoding);
    public delegate void ViewerOverlayDownloadDelegate([MarshalAs(UnmanagedType.U1)] bool bDownloading);
    public delegate void ViewerOverlayDecodeErrorDelegate(uint status);
    public delegate void ViewerOverlayDownloadErrorDelegate(uint status);
    public delegate void ViewerOverlaySetSceneDelegate(double dMag);

    /// <summary>The metadata-template calls of MetadataTemplate.cs (blocks of MetadataProps).</summary>
    public static unsafe class NativeMethods
    {
        public static IntPtr @new(uint size)
        {
            return (IntPtr)NativeHeap.Allocate(size);
        }

        public static void delete(IntPtr block)
        {
            NativeHeap.Free((void*)block);
        }

        /// <summary>Gives dst a copy of src's metadata; returns dst.</summary>
        public static IntPtr cs_MetadataPropsCopy(IntPtr dst, IntPtr src)
        {
            return (IntPtr)NativeHeap.Copy((void*)dst, (void*)src);
        }

        public static void cs_MetadataPropsCleanOutProps(IntPtr props)
        {
            NativeHeap.Detach((void*)props);
        }
    }
}

namespace Kepler
{
    /// <summary>A slot holding a GCHandle to the histogram's bin counts (long[]).</summary>
    public struct GraphingHistogram { public IntPtr handle; }
    public struct PublishInterrupt { }
}

namespace std
{
    /// <summary>std::string: its state is the managed string.</summary>
    public struct ak { public IntPtr handle; }
    public struct an { }
    public struct ao { public IntPtr handle; }
    public struct ax { }
    public struct be { }
    public struct bg { public struct _Bxty { } }
    public struct bj { }
    public struct bl { }
    public struct bm { }
    public struct en { }
    public struct eo { }
    public struct eq { }
    public struct er { }
    public struct es { }
    public struct et { }
    public struct eu { }
    public struct ev { }
}

public unsafe struct Profile
{
    public IntPtr handle;

    public ProfileState getProfile()
    {
        fixed (Profile* p = &this)
            return NativeHeap.Get<ProfileState>(p);
    }
}

public unsafe struct MetadataProps
{
    public IntPtr handle;

    public MetadataPropsState getProps()
    {
        fixed (MetadataProps* p = &this)
            return NativeHeap.Get<MetadataPropsState>(p);
    }
}

/// <summary>A critical section: its state is the object locked on.</summary>
public struct LTUtilCriticalSection { public IntPtr handle; }
public struct MosaicTileDescriptor { public IntPtr handle; }
public struct ImageDims { public int width; public int height; public int numBands; public LTIDataType dataType; }
public struct IntSize { }
public struct GeoPoint { public double x; public double y; }
public struct GeoRect { public double xMin; public double yMin; public double xMax; public double yMax; }
public class ThresholdObserverState { public IntPtr Image; public double Threshold; public bool Enabled; }
public unsafe struct ThresholdObserver
{
    public IntPtr handle;
    public static ThresholdObserver* create(TelveLix.LTIImageStage* image) { return (ThresholdObserver*)NativeHeap.Attach(NativeHeap.Allocate(8), new ThresholdObserverState { Image = (IntPtr)image }); }
    private ThresholdObserverState S { get { fixed (ThresholdObserver* p = &this) return NativeHeap.Get<ThresholdObserverState>(p); } }
    public void setThreshold(double threshold) { S.Threshold = threshold; }
    public void setEnabled(bool enabled) { S.Enabled = enabled; }
}
public struct NonUniformCBInterrupt { }
public struct d { public struct __l2 { public struct fs { } } }
public struct GcHandleHolder { }
public struct XmlParserHandle { }
public struct XmlParserHolder { }
public struct StdAllocatorBase { }
public struct StdAllocatorPointer { }
public struct StdBufferHandle { }
public struct StdBufferBase { public struct StdBufferType { } }
public struct StdCopySource { }
public struct StdCopySourceLong { }
public struct StdCopyTarget { }
public struct StdCopyTargetAlt { }
public struct StdCopyTargetLong { }
public struct StdEncodeJobAllocator { }
public struct StdEncodeJobAllocatorBase { }
public struct StdEncodeJobHolder { }
public struct StdTileDescriptorAllocator { }
public struct StdTileDescriptorIterator { }
public struct NativeWord01 { }
public struct NativeWord02 { }
public struct NativeWord03 { }
public struct NativeWord04 { }
public struct NativeWord05 { }
public struct NativeWord06 { }
public struct NativeWord07 { }
public struct NativeWord08 { }
public struct NativeWord09 { }
public struct NativeWord10 { }
public struct NativeWord11 { }
public struct NativeWord12 { }
public struct NativeWord13 { }
public struct NativeWord14 { }
public struct NativeWord15 { }

public delegate void ManagedColorBalanceDelegate(float fPercentDone);
public delegate void ManagedPublishProgress(float fPercentDone);
