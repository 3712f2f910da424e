// Stand-in for the native engine behind GeoEngineCLR, not the engine itself: the Module1 functions
// the assembly calls and defines nowhere. A native object is a block holding a handle to a managed state
// (NativeHeap, NativeState); construct, copy, compare and delete work on those states. Image properties
// are read with System.Drawing, judged by the file's content (BMP, PNG, JPEG, TIFF, also the TIFF the
// encode writes under other formats' names); other content is reported as not readable. Encoding writes
// the job's output file from its input and reports through RunningJobState. EPSG definitions and
// reprojected extents come from the OSR binding over libgdal.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using GeoEngineCLR;
using Kepler;
using NativeEngine;
using OSGeo.OSR;
using TelveLix.LidarSDK;

internal partial class Module1
{
    internal const uint StatusNotReadable = StatusCodes.UnsupportedFormat;

    internal static long JobMutex;

    // ---- memory -------------------------------------------------------------------------------------

    internal static unsafe void* AllocateMemory(ulong size)
    {
        return NativeHeap.Allocate(size);
    }

    internal static unsafe void* AllocateMemory(int size)
    {
        return NativeHeap.Allocate((ulong)size);
    }

    internal static unsafe void delete(void* block, ulong size)
    {
        NativeHeap.Free(block);
    }

    internal static unsafe void delete(void* block, int size)
    {
        NativeHeap.Free(block);
    }

    internal static unsafe void* AllocateBytes(ulong count, ulong size, bool check)
    {
        return NativeHeap.Allocate(count * size);
    }

    internal static unsafe void* AllocateBlocks(ulong count, ulong size, bool check)
    {
        return NativeHeap.Allocate(count * size);
    }

    internal static unsafe void* dub(ulong count, ulong size, bool check)
    {
        return NativeHeap.Allocate(count * size);
    }

    internal static unsafe void DeallocateBytes(void* block, ulong count, ulong size)
    {
        Marshal.FreeHGlobal((IntPtr)block);
    }

    internal static unsafe void FreeBlocks(void* block, ulong count, ulong size)
    {
        Marshal.FreeHGlobal((IntPtr)block);
    }

    internal static unsafe void duc(void* block, ulong count, ulong size)
    {
        Marshal.FreeHGlobal((IntPtr)block);
    }

    internal static unsafe void FreeMemory(void* block, ulong size)
    {
        Marshal.FreeHGlobal((IntPtr)block);
    }

    internal static long AllocateCharBuffer(ulong size)
    {
        return (long)Marshal.AllocHGlobal((IntPtr)(long)size);
    }

    internal static void FreeCharBuffer(long buffer)
    {
        if (buffer != 0)
            Marshal.FreeHGlobal((IntPtr)buffer);
    }

    internal static unsafe sbyte* memmove(sbyte* dst, sbyte* src, ulong count)
    {
        Buffer.MemoryCopy(src, dst, count, count);
        return dst;
    }

    internal static unsafe char* memmove(char* dst, char* src, ulong count)
    {
        Buffer.MemoryCopy(src, dst, count * 2, count * 2);
        return dst;
    }

    /// <summary>
    /// Copies only the stored pointer value and keeps no count of owners, unlike
    /// std::exception_ptr, whose copies share ownership of one exception object that lives until
    /// the last copy is gone.
    /// </summary>
    internal static unsafe void __ExceptionPtrCopy(std.exception_ptr* dst, std.exception_ptr* src)
    {
        *(IntPtr*)dst = *(IntPtr*)src;
    }

    /// <summary>
    /// Only clears the pointer and releases nothing, whereas destroying a std::exception_ptr drops
    /// its share of the exception object and frees that object when it was the last one.
    /// </summary>
    internal static unsafe void __ExceptionPtrDestroy(std.exception_ptr* ptr)
    {
        *(IntPtr*)ptr = IntPtr.Zero;
    }

    /// <summary>
    /// Only initialOwner is used: the attributes and name arguments are ignored, so every call
    /// makes a new unnamed mutex that lives only in this process. Win32 CreateMutexW is different:
    /// given a name, it opens or creates a named mutex that other processes can share. The value
    /// returned is a GCHandle to a managed Mutex rather than a kernel handle, so Win32 wait and
    /// close functions cannot take it.
    /// </summary>
    internal static long CreateMutexW(long attributes, int initialOwner, long name)
    {
        Mutex mutex = new Mutex(initialOwner != 0);
        return (long)GCHandle.ToIntPtr(GCHandle.Alloc(mutex));
    }

    // ---- native object states ------------------------------------------------------------------------

    internal static unsafe NativeState Fields(void* p)
    {
        return p == null ? null : NativeHeap.Get<NativeState>(p);
    }

    internal static unsafe T GetNativeValue<T>(void* p, string name, T dflt = default(T))
    {
        NativeState s = Fields(p);
        return s == null ? dflt : s.Get(name, dflt);
    }

    /// <summary>
    /// Stores a field; true when it changed.
    /// </summary>
    internal static unsafe bool SetNativeValue(void* p, string name, object value)
    {
        NativeState s = Fields(p);
        return s != null && s.Set(name, value);
    }

    internal static unsafe string GetNativeKind(void* p)
    {
        NativeState s = Fields(p);
        return s == null ? null : s.Kind;
    }

    internal static unsafe void* ConstructNativeObject(void* p, string kind)
    {
        return NativeHeap.Attach(p, new NativeState(kind));
    }

    internal static unsafe T* Construct<T>(T* p, string kind) where T : unmanaged
    {
        return (T*)NativeHeap.Attach(p, new NativeState(kind));
    }

    internal static unsafe void* CopyNativeObject(void* src)
    {
        if (src == null)
            return null;
        return NativeHeap.Copy(NativeHeap.Allocate((ulong)IntPtr.Size), src);
    }

    internal static unsafe void DeleteNativeObject(void* p)
    {
        NativeHeap.Free(p);
    }

    /// <summary>
    /// A native object owned by p under name, or null.
    /// </summary>
    internal static unsafe void* GetNativeObject(void* p, string name)
    {
        NativeBlock block = GetNativeValue<NativeBlock>(p, name);
        return block == null ? null : (void*)block.Pointer;
    }

    /// <summary>
    /// Gives p its own copy of src under name (null removes it); true when that changed it.
    /// </summary>
    internal static unsafe bool SetNativeObject(void* p, string name, void* src)
    {
        NativeBlock block = src == null ? null : new NativeBlock((IntPtr)CopyNativeObject(src));
        return SetNativeValue(p, name, block);
    }

    /// <summary>
    /// The native object owned by p under name, made (of the given kind) when p has none yet.
    /// </summary>
    internal static unsafe void* GetOwnedNativeObject(void* p, string name, string kind)
    {
        void* owned = GetNativeObject(p, name);
        if (owned == null && p != null)
        {
            owned = ConstructNativeObject(NativeHeap.Allocate((ulong)IntPtr.Size), kind);
            SetNativeValue(p, name, new NativeBlock((IntPtr)owned));
        }
        return owned;
    }

    /// <summary>
    /// Gives the owned object its default (just constructed) state again.
    /// </summary>
    internal static unsafe void ResetOwnedNativeObject(void* p, string name)
    {
        void* owned = GetNativeObject(p, name);
        if (owned != null)
            NativeHeap.Attach(owned, new NativeState(GetNativeKind(owned)));
    }

    internal static unsafe T[] GetNativeArray<T>(void* p, string name, Func<IntPtr, T> wrap)
    {
        NativeBlock[] blocks = GetNativeValue<NativeBlock[]>(p, name);
        return blocks == null ? null : blocks.Select(b => wrap(b.Pointer)).ToArray();
    }

    internal static unsafe void SetNativeArray<T>(void* p, string name, T[] values, Func<T, IntPtr> imp)
    {
        SetNativeValue(p, name, values == null ? null : values.Select(v => new NativeBlock((IntPtr)CopyNativeObject((void*)imp(v)))).ToArray());
    }

    // ---- data sources ---------------------------------------------------------------------------------

    private static unsafe T* ConstructSource<T>(T* p, string kind, MDataSource.FileFormat format) where T : unmanaged
    {
        NativeState state = new NativeState(kind);
        state.Set("Format", format);
        return (T*)NativeHeap.Attach(p, state);
    }

    internal static unsafe T* ConstructBmpRasterSource<T>(T* p) where T : unmanaged { return ConstructSource(p, "BMPRasterSource", MDataSource.FileFormat.BMP); }
    internal static unsafe T* ConstructCadrgRasterSource<T>(T* p) where T : unmanaged { return ConstructSource(p, "CADRGRasterSource", MDataSource.FileFormat.CADRG); }
    internal static unsafe T* ConstructDtedRasterSource<T>(T* p) where T : unmanaged { return ConstructSource(p, "DTEDRasterSource", MDataSource.FileFormat.DTED); }
    internal static unsafe T* ConstructEcwRasterSource<T>(T* p) where T : unmanaged { return ConstructSource(p, "ECWRasterSource", MDataSource.FileFormat.ECW); }
    internal static unsafe T* ConstructImgRasterSource<T>(T* p) where T : unmanaged { return ConstructSource(p, "IMGRasterSource", MDataSource.FileFormat.IMG); }
    internal static unsafe T* ConstructJpeg2000RasterSource<T>(T* p) where T : unmanaged { return ConstructSource(p, "JPEG2000RasterSource", MDataSource.FileFormat.JPEG2000); }
    internal static unsafe T* ConstructLanRasterSource<T>(T* p) where T : unmanaged { return ConstructSource(p, "LANRasterSource", MDataSource.FileFormat.LAN); }
    internal static unsafe T* ConstructMosaicRasterSource<T>(T* p) where T : unmanaged { return ConstructSource(p, "NativeMosaicRasterSource", MDataSource.FileFormat.MOS); }
    internal static unsafe T* ConstructMrSidRasterSource<T>(T* p) where T : unmanaged { return ConstructSource(p, "MrSIDRasterSource", MDataSource.FileFormat.MRSID); }
    internal static unsafe T* ConstructNitfRasterSource<T>(T* p) where T : unmanaged { return ConstructSource(p, "NITFRasterSource", MDataSource.FileFormat.NITF); }
    internal static unsafe T* ConstructPcidskRasterSource<T>(T* p) where T : unmanaged { return ConstructSource(p, "PCIDSKRasterSource", MDataSource.FileFormat.PCIDSK); }
    internal static unsafe T* ConstructPngRasterSource<T>(T* p) where T : unmanaged { return ConstructSource(p, "PNGRasterSource", MDataSource.FileFormat.PNG); }
    internal static unsafe T* ConstructRawRasterSource<T>(T* p) where T : unmanaged { return ConstructSource(p, "RAWRasterSource", MDataSource.FileFormat.RAW); }
    internal static unsafe T* TiffRasterSourceConstruct<T>(T* p) where T : unmanaged { return ConstructSource(p, "TIFFRasterSource", MDataSource.FileFormat.TIFF); }
    internal static unsafe T* JpegRasterSourceConstruct<T>(T* p) where T : unmanaged { return ConstructSource(p, "JPEGRasterSource", MDataSource.FileFormat.JPEG); }
    internal static unsafe T* RastRasterSourceConstruct<T>(T* p) where T : unmanaged { return ConstructSource(p, "RASTRasterSource", MDataSource.FileFormat.RAST); }
    internal static unsafe T* DoqRasterSourceConstruct<T>(T* p) where T : unmanaged { return ConstructSource(p, "DOQRasterSource", MDataSource.FileFormat.DOQ); }
    internal static unsafe T* EmptyRasterSourceConstruct<T>(T* p) where T : unmanaged { return ConstructSource(p, "EmptyRasterSource", MDataSource.FileFormat.Unknown); }
    internal static unsafe T* GeoEngineCLR_MLASLidarSource_create<T>(T* p) where T : unmanaged { return ConstructSource(p, "LASLidarSource", MDataSource.FileFormat.LAS); }
    internal static unsafe T* GeoEngineCLR_MLAZLidarSource_create<T>(T* p) where T : unmanaged { return ConstructSource(p, "LAZLidarSource", MDataSource.FileFormat.LAZ); }
    internal static unsafe T* GeoEngineCLR_MMG4LidarSource_create<T>(T* p) where T : unmanaged { return ConstructSource(p, "MG4LidarSource", MDataSource.FileFormat.MG4_LIDAR); }
    internal static unsafe T* GeoEngineCLR_MPDALLidarSource_create<T>(T* p) where T : unmanaged { return ConstructSource(p, "PDALLidarSource", MDataSource.FileFormat.FORMAT_BPF); }
    internal static unsafe T* GeoEngineCLR_MMosaicLidarSource_create_1<T>(T* p) where T : unmanaged { return ConstructSource(p, "MosaicLidarSourceEx", MDataSource.FileFormat.MrSID_Lidar_Mosaic); }

    /// <summary>
    /// A text point source; readAll is whether all points are read before encoding starts.
    /// </summary>
    internal static unsafe T* GeoEngineCLR_MTXTLidarSource_create<T>(T* p, bool readAll) where T : unmanaged
    {
        T* source = ConstructSource(p, "TXTLidarSource", MDataSource.FileFormat.Text);
        SetNativeValue(source, "ForceFullInit", readAll);
        return source;
    }

    internal static unsafe TelveLix.LidarRasterSource* ConstructLidarRasterSource(TelveLix.LidarRasterSource* p, MLidarSource source)
    {
        TelveLix.LidarRasterSource* raster = ConstructSource(p, "LidarRasterSource", source == null ? MDataSource.FileFormat.Unknown : source.Format);
        if (source != null)
        {
            SetNativeValue(raster, "Path", source.FirstPath);
            SetNativeValue(raster, "Lidar", source.copy());
        }
        return raster;
    }

    /// <summary>
    /// An empty wrapper (with its native source) for the kind of file.
    /// </summary>
    internal static MDataSource CreateDataSource(MDataSource.FileFormat format)
    {
        switch (format)
        {
            case MDataSource.FileFormat.BMP: return MBMPRasterSource.create();
            case MDataSource.FileFormat.CADRG: return MCADRGRasterSource.create();
            case MDataSource.FileFormat.DOQ: return MDOQRasterSource.create();
            case MDataSource.FileFormat.DTED: return MDTEDRasterSource.create();
            case MDataSource.FileFormat.ECW: return MECWRasterSource.create();
            case MDataSource.FileFormat.IMG: return MIMGRasterSource.create();
            case MDataSource.FileFormat.JPEG: return MJPEGRasterSource.create();
            case MDataSource.FileFormat.JPEG2000: return MJPEG2000RasterSource.create();
            case MDataSource.FileFormat.LAN: return MLANRasterSource.create();
            case MDataSource.FileFormat.MRSID: return MMrSIDRasterSource.create();
            case MDataSource.FileFormat.NITF: return MNITFRasterSource.create();
            case MDataSource.FileFormat.PCIDSK: return MPCIDSKRasterSource.create();
            case MDataSource.FileFormat.PNG: return MPNGRasterSource.create();
            case MDataSource.FileFormat.RAST: return MRASTRasterSource.create();
            case MDataSource.FileFormat.RAW: return MRAWRasterSource.create();
            case MDataSource.FileFormat.TIFF: return MTIFFRasterSource.create();
            case MDataSource.FileFormat.MOS: return MMosaicRasterSource.create();
            case MDataSource.FileFormat.LAS: return MLASLidarSource.create();
            case MDataSource.FileFormat.LAZ: return MLAZLidarSource.create();
            case MDataSource.FileFormat.Text: return MTXTLidarSource.create();
            case MDataSource.FileFormat.MG4_LIDAR: return MMG4LidarSource.create();
            case MDataSource.FileFormat.FORMAT_BPF: return MPDALLidarSource.create();
            case MDataSource.FileFormat.MrSID_Lidar_Mosaic: return MMosaicLidarSource.create();
        }
        return null;
    }

    /// <summary>
    /// The wrapper class for the native source's kind.
    /// </summary>
    internal static unsafe MDataSource WrapDataSource(TelveLix.DataSource* p, bool own)
    {
        switch (GetNativeKind(p))
        {
            case "BMPRasterSource": return new MBMPRasterSource((TelveLix.BMPRasterSource*)p, own);
            case "CADRGRasterSource": return new MCADRGRasterSource((TelveLix.CADRGRasterSource*)p, own);
            case "DOQRasterSource": return new MDOQRasterSource((TelveLix.DOQRasterSource*)p, own);
            case "DTEDRasterSource": return new MDTEDRasterSource((TelveLix.DTEDRasterSource*)p, own);
            case "ECWRasterSource": return new MECWRasterSource((TelveLix.ECWRasterSource*)p, own);
            case "IMGRasterSource": return new MIMGRasterSource((TelveLix.IMGRasterSource*)p, own);
            case "JPEGRasterSource": return new MJPEGRasterSource((TelveLix.JPEGRasterSource*)p, own);
            case "JPEG2000RasterSource": return new MJPEG2000RasterSource((TelveLix.JPEG2000RasterSource*)p, own);
            case "LANRasterSource": return new MLANRasterSource((TelveLix.LANRasterSource*)p, own);
            case "MrSIDRasterSource": return new MMrSIDRasterSource((TelveLix.MrSIDRasterSource*)p, own);
            case "NITFRasterSource": return new MNITFRasterSource((TelveLix.NITFRasterSource*)p, own);
            case "PCIDSKRasterSource": return new MPCIDSKRasterSource((TelveLix.PCIDSKRasterSource*)p, own);
            case "PNGRasterSource": return new MPNGRasterSource((TelveLix.PNGRasterSource*)p, own);
            case "RASTRasterSource": return new MRASTRasterSource((TelveLix.RASTRasterSource*)p, own);
            case "RAWRasterSource": return new MRAWRasterSource((TelveLix.RAWRasterSource*)p, own);
            case "TIFFRasterSource": return new MTIFFRasterSource((TelveLix.TIFFRasterSource*)p, own);
            case "EmptyRasterSource": return new MEmptyRasterSource((TelveLix.EmptyRasterSource*)p, own);
            case "NativeMosaicRasterSource": return new MMosaicRasterSource((TelveLix.NativeMosaicRasterSource*)p, own);
            case "ColorCompositeRasterSource": return new MColorCompositeRasterSource((TelveLix.ColorCompositeRasterSource*)p, own);
            case "LidarRasterSource": return new MLidarRasterSource((TelveLix.LidarRasterSource*)p, own);
            case "LASLidarSource": return new MLASLidarSource((TelveLix.LASLidarSource*)p, own);
            case "LAZLidarSource": return new MLAZLidarSource((TelveLix.LAZLidarSource*)p, own);
            case "MG4LidarSource": return new MMG4LidarSource((TelveLix.MG4LidarSource*)p, own);
            case "PDALLidarSource": return new MPDALLidarSource((TelveLix.PDALLidarSource*)p, own);
            case "TXTLidarSource": return new MTXTLidarSource((TelveLix.TXTLidarSource*)p, own);
            case "MosaicLidarSourceEx": return new MMosaicLidarSource((MosaicLidarSourceEx*)p, own);
        }
        return null;
    }

    /// <summary>
    /// Points the source at its file and reads what the stand-in can read of it. False when the
    /// file is missing or its content is not an image System.Drawing reads (true MrSID, JPEG 2000,
    /// NITF, ECW files and the like, mosaic files), and for binary LiDAR files. Files the stand-in
    /// encoded under those formats' names hold TIFF content and are read. A NITF source is given
    /// one image segment per page.
    /// </summary>
    internal static unsafe bool OpenDataSource(TelveLix.DataSource* p, string path)
    {
        if (p == null || string.IsNullOrEmpty(path) || !File.Exists(path))
            return false;
        SetNativeValue(p, "Path", path);
        SetNativeValue(p, "FileSize", new FileInfo(path).Length);
        MDataSource.FileFormat format = GetNativeValue<MDataSource.FileFormat>(p, "Format");
        if (IsLidarFormat(format))
            return format == MDataSource.FileFormat.Text;
        if (RasterSourceGetInputImageProps((TelveLix.RasterSource*)p) == null)
            return false;
        if (GetNativeKind(p) == "NITFRasterSource")
            SetNativeValue(p, "Segments", ReadImageSegments(path));
        return true;
    }

    internal static bool IsLidarFormat(MDataSource.FileFormat format)
    {
        switch (format)
        {
            case MDataSource.FileFormat.LAS:
            case MDataSource.FileFormat.LAZ:
            case MDataSource.FileFormat.Text:
            case MDataSource.FileFormat.MG4_LIDAR:
            case MDataSource.FileFormat.FORMAT_BPF:
            case MDataSource.FileFormat.MrSID_Lidar_Mosaic:
                return true;
        }
        return false;
    }

    internal static unsafe MDataSource CloneDataSource(TelveLix.DataSource* p)
    {
        if (p == null)
            return null;
        TelveLix.DataSource* copy = (TelveLix.DataSource*)CopyNativeObject(p);
        CopyTiles(copy);
        PointInfo info = GetNativeValue<PointInfo>(copy, "FieldInfo");
        if (info != null)
        {
            PointInfo own = new PointInfo();
            own.init(info);
            SetNativeValue(copy, "FieldInfo", own);
        }
        return MDataSource.wrap(copy, true);
    }

    /// <summary>
    /// Gives a copied mosaic its own copies of the tiles.
    /// </summary>
    private static unsafe void CopyTiles(void* mosaic)
    {
        object tiles = GetNativeValue<object>(mosaic, "Sources");
        if (tiles is ObservableCollection<MRasterSource>)
            SetNativeValue(mosaic, "Sources", new ObservableCollection<MRasterSource>(((ObservableCollection<MRasterSource>)tiles).Select(t => t.copy())));
        else if (tiles is ObservableCollection<MLidarSource>)
            SetNativeValue(mosaic, "Sources", new ObservableCollection<MLidarSource>(((ObservableCollection<MLidarSource>)tiles).Select(t => t.copy())));
    }

    internal static unsafe ObservableCollection<T> GetMosaicTiles<T>(void* p) where T : MDataSource
    {
        ObservableCollection<T> tiles = GetNativeValue<ObservableCollection<T>>(p, "Sources");
        if (tiles == null && p != null)
        {
            tiles = new ObservableCollection<T>();
            SetNativeValue(p, "Sources", tiles);
        }
        return tiles;
    }

    /// <summary>
    /// Mosaic files are in the engine's own format, which the stand-in cannot read.
    /// </summary>
    internal static unsafe void LoadMosaicFile(void* p, string path)
    {
        throw new GeoEngineCLR.Error("The engine stand-in cannot read mosaic files: " + path, StatusNotReadable);
    }

    internal static unsafe int GetNumChildren(TelveLix.DataSource* p)
    {
        System.Collections.IList tiles = GetNativeValue<System.Collections.IList>(p, "Sources");
        return tiles == null ? 1 : tiles.Count;
    }

    internal static MDataSource GetChild(MDataSource source, int index)
    {
        unsafe
        {
            System.Collections.IList tiles = GetNativeValue<System.Collections.IList>(source.getImp(), "Sources");
            if (tiles == null)
            {
                if (index != 0)
                    throw new ArgumentOutOfRangeException("index");
                return source;
            }
            return (MDataSource)tiles[index];
        }
    }

    /// <summary>
    /// The source's own CRS; for a mosaic without one, the CRS all tiles share.
    /// </summary>
    internal static CoordinateReferenceSystem GetEffectiveSourceCRS(MDataSource source)
    {
        CoordinateReferenceSystem crs = source.SourceCRS;
        unsafe
        {
            System.Collections.IList tiles = GetNativeValue<System.Collections.IList>(source.getImp(), "Sources");
            if (!CoordinateReferenceSystem.IsNullOrEmpty(crs) || tiles == null || tiles.Count == 0 || !TilesHaveOneCrs(tiles))
                return crs;
            return ((MDataSource)tiles[0]).SourceCRS;
        }
    }

    internal static unsafe void ClearCachedProps(TelveLix.DataSource* p)
    {
        SetNativeValue(p, "Image", null);
        SetNativeValue(p, "ImageRead", false);
    }

    internal static unsafe void PushMosaicSource(TelveLix.NativeMosaicRasterSource* p, MRasterSource source)
    {
        GetMosaicTiles<MRasterSource>(p).Add(source);
        ClearCachedProps((TelveLix.DataSource*)p);
    }

    internal static unsafe void GeoEngineCLR_MMosaicLidarSource_push(MosaicLidarSourceEx* p, MLidarSource source)
    {
        GetMosaicTiles<MLidarSource>(p).Add(source);
    }

    private static bool TilesHaveOneCrs(System.Collections.IList tiles)
    {
        return tiles.Cast<MDataSource>().Select(t => t.SourceCRS ?? new CoordinateReferenceSystem(0)).Distinct().Count() <= 1;
    }

    private static bool TilesHaveSourceCrs(System.Collections.IList tiles)
    {
        return tiles.Cast<MDataSource>().All(t => !CoordinateReferenceSystem.IsNullOrEmpty(t.SourceCRS));
    }

    internal static unsafe bool MosaicTilesHaveOneCRS(TelveLix.MosaicRasterSource* p)
    {
        return TilesHaveOneCrs(GetMosaicTiles<MRasterSource>(p));
    }

    internal static unsafe bool MosaicTilesHaveSourceCRS(TelveLix.MosaicRasterSource* p)
    {
        return TilesHaveSourceCrs(GetMosaicTiles<MRasterSource>(p));
    }

    internal static unsafe bool GeoEngineCLR_MMosaicLidarSource_TilesHaveOneCrs(TelveLix.MosaicLidarSource* p)
    {
        return TilesHaveOneCrs(GetMosaicTiles<MLidarSource>(p));
    }

    internal static unsafe bool GeoEngineCLR_MMosaicLidarSource_TilesHaveSourceCrs(TelveLix.MosaicLidarSource* p)
    {
        return TilesHaveSourceCrs(GetMosaicTiles<MLidarSource>(p));
    }

    internal static unsafe void AssignMosaicRasterSource(TelveLix.MosaicRasterSource* dst, TelveLix.MosaicRasterSource* src)
    {
        NativeHeap.Copy(dst, src);
    }

    internal static unsafe void UpdateMosaicRasterSource(TelveLix.NativeMosaicRasterSource* p)
    {
        CopyTiles(p);
        ClearCachedProps((TelveLix.DataSource*)p);
    }

    internal static unsafe void GeoEngineCLR_MMosaicLidarSource_assign(TelveLix.MosaicLidarSource* dst, TelveLix.MosaicLidarSource* src)
    {
        NativeHeap.Copy(dst, src);
    }

    internal static unsafe void GeoEngineCLR_MMosaicLidarSource_finishClone(MosaicLidarSourceEx* p)
    {
        CopyTiles(p);
    }

    /// <summary>
    /// The tile's format as MosaicBuilder counts formats (MrSID by generation).
    /// </summary>
    internal static unsafe MosaicBuilder.FileFormat GetMosaicTileFormat(MDataSource source)
    {
        MMrSIDRasterSource mrsid = source as MMrSIDRasterSource;
        if (mrsid != null)
        {
            switch (mrsid.SubFormat)
            {
                case MMrSIDRasterSource.SubFormatType.MG2: return MosaicBuilder.FileFormat.MG2;
                case MMrSIDRasterSource.SubFormatType.MG3: return MosaicBuilder.FileFormat.MG3;
                case MMrSIDRasterSource.SubFormatType.MG4: return MosaicBuilder.FileFormat.MG4R;
            }
            return MosaicBuilder.FileFormat.OTHER;
        }
        switch (source.Format)
        {
            case MDataSource.FileFormat.Unknown: return MosaicBuilder.FileFormat.INVALID;
            case MDataSource.FileFormat.MG4_LIDAR: return MosaicBuilder.FileFormat.MG4L;
            case MDataSource.FileFormat.Text: return MosaicBuilder.FileFormat.TXT;
            case MDataSource.FileFormat.FORMAT_BPF: return MosaicBuilder.FileFormat.BPF;
            case MDataSource.FileFormat.MrSID_Lidar_Mosaic: return MosaicBuilder.FileFormat.LIST;
        }
        MosaicBuilder.FileFormat format;
        return Enum.TryParse(source.Format.ToString(), out format) ? format : MosaicBuilder.FileFormat.OTHER;
    }

    internal static unsafe int GetJpeg2000SubFormat(TelveLix.JPEG2000RasterSource* p)
    {
        return GetNativeValue<int>(p, "SubFormat");
    }

    internal static unsafe int GetMrSidSubFormat(TelveLix.MrSIDRasterSource* p)
    {
        return GetNativeValue<int>(p, "SubFormat");
    }

    internal static unsafe int GetNitfSubFormat(TelveLix.NITFRasterSource* p)
    {
        return GetNativeValue<int>(p, "SubFormat");
    }

    internal static unsafe bool IsMrSidComposite(TelveLix.MrSIDRasterSource* p)
    {
        return GetNativeValue<bool>(p, "IsComposite");
    }

    internal static unsafe bool IsMrSidLocked(TelveLix.MrSIDRasterSource* p)
    {
        return GetNativeValue<bool>(p, "IsLocked");
    }

    internal static unsafe bool IsMrSidOptimizable(TelveLix.MrSIDRasterSource* p)
    {
        return GetNativeValue<bool>(p, "IsOptimizable");
    }

    /// <summary>
    /// NITF image metadata, kept for every raster source per image and segment (an input that is
    /// not NITF has segment -1).
    /// </summary>
    internal static unsafe TelveLix.NITFImageMetadataParams* GetNitfImageMetadata(TelveLix.RasterSource* p, int imageIndex, int segmentIndex)
    {
        return (TelveLix.NITFImageMetadataParams*)GetOwnedNativeObject(p, "NITFImageMetadata_" + imageIndex + "_" + segmentIndex, "NITFImageMetadataParams");
    }

    // ---- text LiDAR sources ---------------------------------------------------------------------------

    internal static unsafe bool GeoEngineCLR_MTXTLidarSource_getForceFullInit(TelveLix.TXTLidarSource* p)
    {
        return GetNativeValue<bool>(p, "ForceFullInit");
    }

    internal static unsafe void GeoEngineCLR_MTXTLidarSource_setForceFullInit(TelveLix.TXTLidarSource* p, bool value)
    {
        SetNativeValue(p, "ForceFullInit", value);
    }

    internal static unsafe PointInfo GeoEngineCLR_MTXTLidarSource_getFieldInfo(TelveLix.TXTLidarSource* p)
    {
        return GetNativeValue<PointInfo>(p, "FieldInfo");
    }

    internal static unsafe void GeoEngineCLR_MTXTLidarSource_setFieldInfo(TelveLix.TXTLidarSource* p, PointInfo info)
    {
        SetNativeValue(p, "FieldInfo", info);
    }

    /// <summary>
    /// The points of a text source: the X, Y and Z columns its field layout names, read after its
    /// header lines. Binary LiDAR formats cannot be read by the stand-in.
    /// </summary>
    internal static unsafe PointSource GetPointSource(TelveLix.LidarSource* p)
    {
        string path = GetNativeValue<string>(p, "Path");
        PointInfo info = GetNativeValue<PointInfo>(p, "FieldInfo");
        if (GetNativeKind(p) != "TXTLidarSource" || info == null || !info.hasValidXYZ() || path == null)
            throw new GeoEngineCLR.Error("The engine stand-in cannot read the points of " + (path ?? "this source") + ".", StatusNotReadable);
        int[] columns = { -1, -1, -1 };
        string[] names = { "X", "Y", "Z" };
        for (uint i = 0; i < info.getNumChannels(); i++)
        {
            int axis = Array.IndexOf(names, info.getChannel(i).getName());
            if (axis >= 0)
                columns[axis] = (int)i;
        }
        Bounds bounds = new Bounds();
        Interval[] axes = { bounds.x, bounds.y, bounds.z };
        foreach (Interval axis in axes)
        {
            axis.min = double.MaxValue;
            axis.max = double.MinValue;
        }
        foreach (string line in File.ReadLines(path).Skip(GetNativeValue<int>(p, "HeaderOffset")))
        {
            string[] fields = line.Split(new[] { ' ', '\t', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            for (int a = 0; a < 3; a++)
            {
                double value;
                if (columns[a] < fields.Length && double.TryParse(fields[columns[a]], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                {
                    axes[a].min = Math.Min(axes[a].min, value);
                    axes[a].max = Math.Max(axes[a].max, value);
                }
            }
        }
        return new PointSource(bounds);
    }

    // ---- images -----------------------------------------------------------------------------------------

    /// <summary>
    /// The image properties read from the source's input; null when they cannot be read. They are
    /// read again when the active segment of a NITF source, or of a tile's, has changed since.
    /// </summary>
    internal static unsafe TelveLix.LTIImage* RasterSourceGetInputImageProps(TelveLix.RasterSource* p)
    {
        if (p == null)
            return null;
        if (GetNativeValue<bool>(p, "ImageRead") && GetNativeValue<string>(p, "ImagePages") != ActivePages(p))
            ClearCachedProps((TelveLix.DataSource*)p);
        void* image = GetNativeObject(p, "Image");
        if (image == null && !GetNativeValue<bool>(p, "ImageRead"))
        {
            SetNativeValue(p, "ImageRead", true);
            SetNativeValue(p, "ImagePages", ActivePages(p));
            NativeState props = ReadImageProps(p);
            if (props != null)
                SetNativeValue(p, "Image", new NativeBlock((IntPtr)NativeHeap.Attach(NativeHeap.Allocate((ulong)IntPtr.Size), props)));
            image = GetNativeObject(p, "Image");
        }
        return (TelveLix.LTIImage*)image;
    }

    /// <summary>
    /// The stand-in crops no images: the output image is the one without cropping.
    /// </summary>
    internal static unsafe TelveLix.LTIImage* RasterSourceGetOutputImageProps(TelveLix.RasterSource* p)
    {
        return RasterSourceGetOutputImagePropsWithoutCropping(p);
    }

    internal static unsafe TelveLix.LTIImage* RasterSourceGetOutputImage(TelveLix.RasterSource* p)
    {
        return RasterSourceGetOutputImagePropsWithoutCropping(p);
    }

    /// <summary>
    /// The image the source puts out before cropping: its input image, or, when it has a target
    /// CRS other than its source CRS, that image's box moved into the target CRS, at the warp
    /// resolution when one is set, else with the input's pixel count. Null when the box cannot be
    /// moved.
    /// </summary>
    internal static unsafe TelveLix.LTIImage* RasterSourceGetOutputImagePropsWithoutCropping(TelveLix.RasterSource* p)
    {
        TelveLix.LTIImage* input = RasterSourceGetInputImageProps(p);
        MRasterSource source = input == null ? null : MRasterSource.wrap(p, false);
        CoordinateReferenceSystem from = source == null ? null : GetEffectiveSourceCRS(source);
        CoordinateReferenceSystem to = source == null ? null : source.TargetCRS;
        if (CoordinateReferenceSystem.IsNullOrEmpty(from) || CoordinateReferenceSystem.IsNullOrEmpty(to) || from.WktEquals(to))
            return input;
        MImageProps image = new MImageProps(input);
        double xMin, yMin, xMax, yMax;
        image.GetGeoExtent(false, out xMin, out yMax, out xMax, out yMin);
        if (!source.transformBounds(from, xMin, xMax, yMin, yMax, to, out xMin, out xMax, out yMin, out yMax))
            return null;
        void* warp = GetNativeObject(p, "WarpParams");
        double xRes = GetNativeValue<double>(warp, "XResolution"), yRes = GetNativeValue<double>(warp, "YResolution");
        if (!GetNativeValue<bool>(warp, "UseResolution") || xRes <= 0 || yRes <= 0)
        {
            xRes = (xMax - xMin) / image.Width;
            yRes = (yMax - yMin) / image.Height;
        }
        NativeState props = (NativeState)NativeHeap.Clone(NativeHeap.State(input));
        props.Set("Width", (uint)Math.Round((xMax - xMin) / xRes));
        props.Set("Height", (uint)Math.Round((yMax - yMin) / yRes));
        props.Set("XRes", xRes);
        props.Set("YRes", -yRes);
        props.Set("ULX", xMin);
        props.Set("ULY", yMax);
        return (TelveLix.LTIImage*)NativeHeap.Attach(GetOwnedNativeObject(p, "OutputImage", "LTIImage"), props);
    }

    internal static unsafe int ImageGetDataType(TelveLix.LTIImage* image)
    {
        return GetNativeValue<int>(image, "DataType");
    }

    internal static unsafe int ImageGetNumBands(TelveLix.LTIImage* image)
    {
        return GetNativeValue<ushort>(image, "NumBands");
    }

    internal static unsafe void SetupInputImageProps(TelveLix.RasterSource* p, string path)
    {
        if (path != null && path != GetNativeValue<string>(p, "Path"))
            SetNativeValue(p, "Path", path);
        ClearCachedProps((TelveLix.DataSource*)p);
        RasterSourceGetInputImageProps(p);
    }

    private static unsafe NativeState ReadImageProps(TelveLix.RasterSource* p)
    {
        string kind = GetNativeKind(p);
        System.Collections.IList tiles = GetNativeValue<System.Collections.IList>(p, "Sources");
        if (tiles != null)
            return kind == "ColorCompositeRasterSource" ? CompositeImageProps(tiles, (ColorSpaceENUM)GetNativeValue<int>(p, "ColorSpace")) : MosaicImageProps(tiles);
        return ReadImageFile(GetNativeValue<string>(p, "Path"), ActivePage(p));
    }

    /// <summary>
    /// The page of a NITF source's first active image segment, which the stand-in takes as its
    /// image (it joins no segments); 0 for other sources.
    /// </summary>
    private static unsafe int ActivePage(void* p)
    {
        NativeBlock[] segments = GetNativeValue<NativeBlock[]>(p, "Segments");
        return segments == null ? 0 : Math.Max(0, Array.FindIndex(segments, s => GetNativeValue<bool>((void*)s.Pointer, "Active")));
    }

    /// <summary>
    /// The active page of the source, or of each of its tiles.
    /// </summary>
    private static unsafe string ActivePages(void* p)
    {
        System.Collections.IList tiles = GetNativeValue<System.Collections.IList>(p, "Sources");
        return tiles == null ? ActivePage(p).ToString() : string.Join(",", tiles.Cast<MDataSource>().Select(t => ActivePage(t.getImp())));
    }

    /// <summary>
    /// Size, bands, sample type and colour space of an image file through System.Drawing, placed
    /// by its world file when it has one (else one ground unit per pixel, north up, at 0,0 lower
    /// left). Of a file of several images, the given page.
    /// </summary>
    private static NativeState ReadImageFile(string path, int page = 0)
    {
        if (path == null || !File.Exists(path))
            return null;
        NativeState props = new NativeState("LTIImage");
        try
        {
            using (FileStream stream = File.OpenRead(path))
            using (Image image = Image.FromStream(stream, false, false))
            {
                if (page > 0)
                    image.SelectActiveFrame(FrameDimension.Page, page);
                props.Set("Width", (uint)image.Width);
                props.Set("Height", (uint)image.Height);
                SetPixelProps(props, image);
            }
        }
        catch (Exception)
        {
            return null;
        }
        double[] world = ReadWorldFile(path);
        uint height = props.Get<uint>("Height");
        props.Set("XRes", world == null ? 1.0 : world[0]);
        props.Set("YRes", world == null ? -1.0 : world[3]);
        props.Set("ULX", world == null ? 0.0 : world[4] - world[0] / 2);
        props.Set("ULY", world == null ? (double)height : world[5] - world[3] / 2);
        return props;
    }

    /// <summary>
    /// Bands, sample type and colour space of the image's active frame.
    /// </summary>
    private static void SetPixelProps(NativeState props, Image image)
    {
        PixelFormat format = image.PixelFormat;
        bool alpha = Image.IsAlphaPixelFormat(format);
        bool gray = format == PixelFormat.Format16bppGrayScale;
        if ((format & PixelFormat.Indexed) != 0)
        {
            Color[] palette = image.Palette.Entries;
            gray = palette.All(c => c.R == c.G && c.G == c.B);
            alpha = palette.Any(c => c.A < 255);
        }
        bool wide = format == PixelFormat.Format16bppGrayScale || format == PixelFormat.Format48bppRgb
            || format == PixelFormat.Format64bppArgb || format == PixelFormat.Format64bppPArgb;
        props.Set("NumBands", (ushort)((gray ? 1 : 3) + (alpha ? 1 : 0)));
        props.Set("HasAlpha", alpha);
        props.Set("DataType", (int)(wide ? PixelDataTypeENUM.PIXEL_DATA_TYPE_U16 : PixelDataTypeENUM.GE_DT_UINT8));
        props.Set("ColorSpace", (int)(gray ? ColorSpaceType.COLORSPACE_GRAY : ColorSpaceType.RGB));
    }

    /// <summary>
    /// One NITF image segment per image (page) of the file, with that page's bands and sample
    /// type; the first is active.
    /// </summary>
    private static unsafe NativeBlock[] ReadImageSegments(string path)
    {
        using (FileStream stream = File.OpenRead(path))
        using (Image image = Image.FromStream(stream, false, false))
        {
            bool paged = image.FrameDimensionsList.Contains(FrameDimension.Page.Guid);
            NativeBlock[] segments = new NativeBlock[paged ? image.GetFrameCount(FrameDimension.Page) : 1];
            for (int i = 0; i < segments.Length; i++)
            {
                if (paged)
                    image.SelectActiveFrame(FrameDimension.Page, i);
                NativeState segment = new NativeState("NITFSegment");
                SetPixelProps(segment, image);
                segment.Set("NumBands", (int)segment.Get<ushort>("NumBands"));
                segment.Set("Active", i == 0);
                segments[i] = new NativeBlock((IntPtr)NativeHeap.Attach(NativeHeap.Allocate((ulong)IntPtr.Size), segment));
            }
            return segments;
        }
    }

    /// <summary>
    /// The six numbers of the image's world file (.pgw style, .pngw style or .wld), or null.
    /// </summary>
    private static double[] ReadWorldFile(string path)
    {
        string ext = Path.GetExtension(path);
        if (ext.Length < 3)
            return null;
        string[] candidates = { Path.ChangeExtension(path, ext.Substring(0, 2) + ext[ext.Length - 1] + "w"), path + "w", Path.ChangeExtension(path, ".wld") };
        foreach (string candidate in candidates)
        {
            if (!File.Exists(candidate))
                continue;
            double[] values = File.ReadAllLines(candidate).Where(l => l.Trim().Length > 0).Take(6)
                .Select(l => double.Parse(l.Trim(), CultureInfo.InvariantCulture)).ToArray();
            if (values.Length == 6)
                return values;
        }
        return null;
    }

    /// <summary>
    /// A mosaic's image: the ground box of all tiles at the finest tile resolution, with the first
    /// tile's bands and sample type.
    /// </summary>
    private static NativeState MosaicImageProps(System.Collections.IList tiles)
    {
        NativeState props = null;
        double xMin = double.MaxValue, yMin = double.MaxValue, xMax = double.MinValue, yMax = double.MinValue;
        double xRes = double.MaxValue, yRes = 0;
        foreach (MRasterSource tile in tiles)
        {
            MImageProps image = tile.InputImageProps;
            if (image == null)
                return null;
            double x0, y0, x1, y1, xr = 0, yr = 0;
            image.GetGeoExtent(false, out x0, out y1, out x1, out y0);
            image.GetResolution(ref xr, ref yr);
            xMin = Math.Min(xMin, x0);
            yMin = Math.Min(yMin, y0);
            xMax = Math.Max(xMax, x1);
            yMax = Math.Max(yMax, y1);
            if (Math.Abs(xr) < xRes)
            {
                xRes = Math.Abs(xr);
                yRes = yr;
            }
            if (props == null)
            {
                props = new NativeState("LTIImage");
                props.Set("NumBands", image.NumBands);
                props.Set("HasAlpha", image.NumBands != image.NumBandsWithoutAlpha);
                props.Set("DataType", (int)image.DataType);
                props.Set("ColorSpace", (int)image.ColorSpace);
            }
        }
        if (props == null)
            return null;
        props.Set("Width", (uint)Math.Round((xMax - xMin) / xRes));
        props.Set("Height", (uint)Math.Round((yMax - yMin) / Math.Abs(yRes)));
        props.Set("XRes", xRes);
        props.Set("YRes", yRes);
        props.Set("ULX", xMin);
        props.Set("ULY", yMax);
        return props;
    }

    /// <summary>
    /// A colour composite's image: the first band file's size and placement, one band per file,
    /// in the composite's colour space.
    /// </summary>
    private static NativeState CompositeImageProps(System.Collections.IList sources, ColorSpaceENUM colorSpace)
    {
        if (sources.Count == 0)
            return null;
        NativeState props = MosaicImageProps(new[] { sources[0] });
        if (props != null)
        {
            props.Set("NumBands", (ushort)sources.Count);
            props.Set("HasAlpha", false);
            props.Set("ColorSpace", (int)Enum.GetValues(typeof(ColorSpaceType)).Cast<ColorSpaceType>().FirstOrDefault(t => ToColorSpaceENUM(t) == colorSpace));
        }
        return props;
    }

    internal static ColorSpaceENUM ToColorSpaceENUM(ColorSpaceType colorSpace)
    {
        switch (colorSpace)
        {
            case ColorSpaceType.COLORSPACE_GRAY: return ColorSpaceENUM.GRAYSCALE;
            case ColorSpaceType.RGB: return ColorSpaceENUM.RGB;
            case ColorSpaceType.COLORSPACE_CMYK: return ColorSpaceENUM.CMYK;
            case ColorSpaceType.MULTISPECTRAL: return ColorSpaceENUM.Multiband;
        }
        return ColorSpaceENUM.None;
    }

    internal static int BytesPerSample(PixelDataTypeENUM dataType)
    {
        switch (dataType)
        {
            case PixelDataTypeENUM.GE_DT_UINT8:
            case PixelDataTypeENUM.PIXEL_DATA_TYPE_S8:
                return 1;
            case PixelDataTypeENUM.PIXEL_DATA_TYPE_U16:
            case PixelDataTypeENUM.PIXEL_DATA_TYPE_S16:
                return 2;
            case PixelDataTypeENUM.PIXEL_DATA_TYPE_F64:
                return 8;
        }
        return 4;
    }

    // ---- previewer -------------------------------------------------------------------------------------

    internal static unsafe PreviewerImageStageManager* NewPreviewerImageStageManager()
    {
        return (PreviewerImageStageManager*)ConstructNativeObject(NativeHeap.Allocate((ulong)IntPtr.Size), "PreviewerImageStageManager");
    }

    /// <summary>
    /// Sets the manager up with one tile per input file of the source; nonzero when the source
    /// has no file the stand-in can read.
    /// </summary>
    internal static unsafe uint InitializeRasterSourceImageStageManager(TelveLix.RasterSourceImageStageManager* manager, TelveLix.RasterSource* source, bool wholeImage, uint flags)
    {
        System.Collections.IList tiles = GetNativeValue<System.Collections.IList>(source, "Sources");
        string[] paths = tiles != null
            ? tiles.Cast<MDataSource>().Select(t => t.FirstPath).ToArray()
            : new[] { GetNativeValue<string>(source, "Path") };
        if (paths.Length == 0 || paths.Any(path => ReadImageFile(path) == null))
            return StatusNotReadable;
        SetNativeValue(manager, "TilePaths", paths);
        SetNativeValue(manager, "Flags", flags);
        return 0;
    }

    internal static unsafe TelveLix.LTIImageStage* OpenImageStage(string[] paths, uint tileId)
    {
        if (tileId >= paths.Length || ReadImageFile(paths[tileId]) == null)
            return null;
        using (Image image = Image.FromFile(paths[tileId]))
            return TelveLix.LTIImageStage.create(image);
    }

    // ---- sinks and parameters ----------------------------------------------------------------------

    private static unsafe T* ConstructSink<T>(T* p, string kind, OutputFormatENUM format) where T : unmanaged
    {
        NativeState state = new NativeState(kind);
        state.Set("Format", (int)format);
        return (T*)NativeHeap.Attach(p, state);
    }

    internal static unsafe T* EncodePropsConstruct<T>(T* p) where T : unmanaged { return ConstructSink(p, "EncodeProps", OutputFormatENUM.OUTPUT_NOTSET); }
    internal static unsafe T* GeoEngineCLR_MLASLidarSink_create<T>(T* p) where T : unmanaged { return ConstructSink(p, "LASLidarSink", OutputFormatENUM.OutputFormat_LAS); }
    internal static unsafe T* GeoEngineCLR_MLAZLidarSink_create<T>(T* p) where T : unmanaged { return ConstructSink(p, "LAZLidarSink", OutputFormatENUM.OutputFormat_LAZ); }
    internal static unsafe T* GeoEngineCLR_MMG4LidarSink_create<T>(T* p) where T : unmanaged { return ConstructSink(p, "MG4LidarSink", OutputFormatENUM.OutputFormat_MG4L); }
    internal static unsafe T* GeoEngineCLR_MPDALLidarSink_create<T>(T* p) where T : unmanaged { return ConstructSink(p, "PDALLidarSink", OutputFormatENUM.OutputFormat_BPF); }

    internal static unsafe MDataSink WrapDataSink(TelveLix.DataSink* p, bool own)
    {
        switch (GetNativeKind(p))
        {
            case "EncodeProps": return MEncodeProps.wrap((TelveLix.EncodeProps*)p, own);
            case "LASLidarSink": return MLASLidarSink.wrap((TelveLix.LASLidarSink*)p, own);
            case "LAZLidarSink": return MLAZLidarSink.wrap((TelveLix.LAZLidarSink*)p, own);
            case "MG4LidarSink": return MMG4LidarSink.wrap((TelveLix.MG4LidarSink*)p, own);
            case "PDALLidarSink": return MPDALLidarSink.wrap((TelveLix.PDALLidarSink*)p, own);
        }
        return null;
    }

    /// <summary>
    /// Formats whose encoders use several threads: MrSID, JPEG 2000 and NITF JPEG 2000.
    /// </summary>
    internal static bool IsMultiThreadedFormat(OutputFormatENUM format)
    {
        switch (format)
        {
            case OutputFormatENUM.OutputFormat_MG3:
            case OutputFormatENUM.OutputFormat_MG4R:
            case OutputFormatENUM.OutputFormat_MG4L:
            case OutputFormatENUM.JPEG2000:
            case OutputFormatENUM.OutputFormat_GMLJP2:
            case OutputFormatENUM.OutputFormat_NITFJP2:
                return true;
        }
        return false;
    }

    internal static unsafe T* fog<T>(T* p) where T : unmanaged { return Construct(p, "TilingParams"); }
    internal static unsafe T* foj<T>(T* p) where T : unmanaged { return Construct(p, "DespecklingParams"); }
    internal static unsafe T* guq<T>(T* p) where T : unmanaged { return Construct(p, "AOIParams"); }
    internal static unsafe T* gum<T>(T* p) where T : unmanaged { return Construct(p, "NITFFileMetadataParams"); }
    internal static unsafe T* eki<T>(T* p) where T : unmanaged { return Construct(p, "NITFSecurityMetadataParams"); }
    internal static unsafe T* GeoEngineCLR_MScalingParams_create<T>(T* p) where T : unmanaged { return Construct(p, "ScalingParams"); }

    /// <summary>
    /// A pixel of numBands samples of the given type, copied from samples when given.
    /// </summary>
    internal static unsafe TelveLix.LTIPixel* GeoEngineCLR_MPixel_create(TelveLix.LTIPixel* p, LTIColorSpace colorSpace, ushort numBands, LTIDataType dataType, TelveLix.LTISample* samples)
    {
        NativeEngine.PixelState pixel = new NativeEngine.PixelState();
        for (int i = 0; i < numBands; i++)
        {
            void* sample = NativeHeap.Allocate((ulong)IntPtr.Size);
            if (samples != null && NativeHeap.State(samples + i) != null)
                NativeHeap.Copy(sample, samples + i);
            else
                NativeHeap.Attach(sample, new NativeEngine.SampleState { DataType = (int)dataType });
            pixel.Samples.Add((IntPtr)sample);
        }
        return (TelveLix.LTIPixel*)NativeHeap.Attach(p, pixel);
    }

    /// <summary>
    /// A CRS; one given by its EPSG code alone gets the WKT and name the EPSG registry holds for it.
    /// </summary>
    internal static unsafe TelveLix.CRS* ConstructCrs(string wkt, string name, long epsg)
    {
        if (string.IsNullOrEmpty(wkt) && epsg > 0)
        {
            using (SpatialReference srs = new SpatialReference(""))
            {
                if (srs.ImportFromEPSG((int)epsg) != 0 || srs.ExportToWkt(out wkt) != 0)
                    wkt = null;
                else
                    name = name ?? srs.GetName();
            }
        }
        NativeState state = new NativeState("CRS");
        state.Set("Wkt", wkt);
        state.Set("Name", name);
        state.Set("Epsg", epsg);
        return (TelveLix.CRS*)NativeHeap.Attach(NativeHeap.Allocate((ulong)IntPtr.Size), state);
    }

    // ---- jobs --------------------------------------------------------------------------------------

    internal static unsafe TelveLix.EncodeJob* CopyEncodeJob(TelveLix.EncodeJob* p)
    {
        TelveLix.EncodeJob* copy = (TelveLix.EncodeJob*)CopyNativeObject(p);
        MDataSource source = GetNativeValue<MDataSource>(copy, "DataSource");
        if (source != null)
            SetNativeValue(copy, "DataSource", source.copy());
        MDataSink sink = GetNativeValue<MDataSink>(copy, "DataSink");
        if (sink != null)
            SetNativeValue(copy, "DataSink", WrapDataSink((TelveLix.DataSink*)CopyNativeObject(sink.getImp()), true));
        return copy;
    }

    /// <summary>
    /// Writes each polygon of a shapefile cropping to its own output (or all to one).
    /// </summary>
    internal static bool SetEachPolygonSeparate(MEncodeJob job, bool separate)
    {
        MShapefileCroppingParams shapes = job.DataSource == null ? null : job.DataSource.Cropping as MShapefileCroppingParams;
        if (shapes == null)
            return false;
        shapes.Mode = separate ? MShapefileCroppingParams.CropMode.separate_file : MShapefileCroppingParams.CropMode.one_file;
        job.DataSource.Cropping = shapes;
        return true;
    }

    /// <summary>
    /// Gives the job the output format: LiDAR jobs get the sink that writes it, raster jobs their
    /// encode settings the format; the output file takes its extension. False when the format is
    /// not one the job's input can be written as.
    /// </summary>
    internal static bool SetOutputFormat(MEncodeJob job, OutputFormatENUM format)
    {
        bool lidarFormat = format == OutputFormatENUM.OutputFormat_MG4L || format == OutputFormatENUM.OutputFormat_LAS
            || format == OutputFormatENUM.OutputFormat_LAZ || format == OutputFormatENUM.OutputFormat_BPF;
        if (job.IsLidarJob != lidarFormat)
            return false;
        if (lidarFormat)
        {
            if (job.DataSink == null || job.DataSink.Format != format)
            {
                switch (format)
                {
                    case OutputFormatENUM.OutputFormat_MG4L: job.DataSink = MMG4LidarSink.create(); break;
                    case OutputFormatENUM.OutputFormat_LAS: job.DataSink = MLASLidarSink.create(); break;
                    case OutputFormatENUM.OutputFormat_LAZ: job.DataSink = MLAZLidarSink.create(); break;
                    default: job.DataSink = MPDALLidarSink.create(); break;
                }
            }
        }
        else
        {
            MEncodeProps props = job.DataSink as MEncodeProps;
            if (props == null)
                job.DataSink = props = MEncodeProps.create();
            props.OutputFormat = format;
        }
        string extension = GxUtils.GetExtensionForOutputFormat(format);
        if (!string.IsNullOrEmpty(job.OutputFileName) && extension.Length > 0)
            job.OutputFileName = Path.ChangeExtension(job.OutputFileName, extension);
        return true;
    }

    /// <summary>
    /// Runs a job's encode for the RunningJobState the handle holds: reads each input image (of a
    /// NITF input, the page of its active segment), writes the output file the job names (the
    /// images side by side, as TIFF; a LiDAR or other non-image input is copied as it is), and
    /// reports progress, pauses, cancels and the result.
    /// </summary>
    internal static unsafe void RunEncodeJob(MEncodeJob job, RunningJobHandle* handle)
    {
        GeoEngineCLR.RunningJobState state = GetRunningJobState(handle);
        state.Message = null;
        state.Progress = 0;
        state.Status = GeoEngineCLR.RunningJobState.StatusType.Running;
        string output = job.OutputFileName;
        try
        {
            MDataSource source = job.DataSource;
            if (source == null)
                throw new GeoEngineCLR.Error("The job has no input.", StatusCodes.Failure);
            if (string.IsNullOrEmpty(output))
                throw new GeoEngineCLR.Error("The job names no output file.", StatusCodes.Failure);
            List<string> inputs = new List<string>();
            List<int> pages = new List<int>();
            for (int i = 0; i < source.NumSources; i++)
            {
                inputs.Add(source.getSource(i).FirstPath);
                pages.Add(ActivePage(source.getSource(i).getImp()));
            }
            foreach (string input in inputs)
            {
                if (input == null || !File.Exists(input))
                    throw new GeoEngineCLR.Error("The input file does not exist: " + input, StatusCodes.FileNotFound);
            }
            string folder = Path.GetDirectoryName(Path.GetFullPath(output));
            Directory.CreateDirectory(folder);
            if (source is MRasterSource)
                WriteImages(inputs, pages, output, state);
            else if (inputs.Count == 1)
                CopyFile(inputs[0], output, state);
            else
                throw new GeoEngineCLR.Error("The engine stand-in cannot merge LiDAR tiles.", StatusNotReadable);
            if (state.Cancel)
            {
                File.Delete(output);
                state.Status = GeoEngineCLR.RunningJobState.StatusType.Canceled;
                return;
            }
            state.Progress = 1;
            state.Status = GeoEngineCLR.RunningJobState.StatusType.Completed;
        }
        catch (Exception e)
        {
            state.Message = e.Message;
            state.Status = GeoEngineCLR.RunningJobState.StatusType.Failed;
        }
    }

    /// <summary>
    /// Waits while the job is paused; false when it is to stop.
    /// </summary>
    private static bool KeepGoing(GeoEngineCLR.RunningJobState state)
    {
        while (state.Pause && !state.Cancel)
        {
            if (state.Status != GeoEngineCLR.RunningJobState.StatusType.Paused)
                state.Status = GeoEngineCLR.RunningJobState.StatusType.Paused;
            Thread.Sleep(100);
        }
        if (state.Status == GeoEngineCLR.RunningJobState.StatusType.Paused)
            state.Status = GeoEngineCLR.RunningJobState.StatusType.Running;
        return !state.Cancel;
    }

    private static void WriteImages(List<string> inputs, List<int> pages, string output, GeoEngineCLR.RunningJobState state)
    {
        List<Bitmap> tiles = new List<Bitmap>();
        try
        {
            for (int i = 0; i < inputs.Count; i++)
            {
                if (!KeepGoing(state))
                    return;
                if (ReadImageFile(inputs[i], pages[i]) == null)
                    throw new GeoEngineCLR.Error("The engine stand-in cannot read " + inputs[i] + ".", StatusNotReadable);
                using (Image image = Image.FromFile(inputs[i]))
                {
                    if (pages[i] > 0)
                        image.SelectActiveFrame(FrameDimension.Page, pages[i]);
                    tiles.Add(new Bitmap(image));
                }
                state.Progress = 0.9 * (i + 1) / inputs.Count;
            }
            if (!KeepGoing(state))
                return;
            if (tiles.Count == 1)
            {
                tiles[0].Save(output, ImageFormat.Tiff);
                return;
            }
            using (Bitmap canvas = new Bitmap(tiles.Sum(t => t.Width), tiles.Max(t => t.Height), PixelFormat.Format32bppArgb))
            {
                using (Graphics g = Graphics.FromImage(canvas))
                {
                    int x = 0;
                    foreach (Bitmap tile in tiles)
                    {
                        g.DrawImageUnscaled(tile, x, 0);
                        x += tile.Width;
                    }
                }
                canvas.Save(output, ImageFormat.Tiff);
            }
        }
        finally
        {
            foreach (Bitmap tile in tiles)
                tile.Dispose();
        }
    }

    private static void CopyFile(string input, string output, GeoEngineCLR.RunningJobState state)
    {
        using (FileStream from = File.OpenRead(input))
        using (FileStream to = File.Create(output))
        {
            byte[] buffer = new byte[1 << 20];
            int read;
            while ((read = from.Read(buffer, 0, buffer.Length)) > 0)
            {
                if (!KeepGoing(state))
                    return;
                to.Write(buffer, 0, read);
                state.Progress = from.Length == 0 ? 1 : (double)from.Position / from.Length;
            }
        }
    }

    // ---- data cartridge (licence stand-in) ------------------------------------------------------------

    internal static unsafe SIDEngDataCartridge* gyc(SIDEngDataCartridge* p)
    {
        return Construct(p, "SIDEngDataCartridge");
    }

    internal static unsafe void gyd(SIDEngDataCartridge* p)
    {
        NativeHeap.Detach(p);
    }

    /// <summary>
    /// Whether a data cartridge is ready; the licence stand-in has none.
    /// </summary>
    internal static unsafe bool gyg(SIDEngDataCartridge* p)
    {
        long remaining, total;
        return LicenseServer.QueryCartridge(null, out remaining, out total) == null;
    }

    internal static unsafe long gyh(SIDEngDataCartridge* p)
    {
        long remaining, total;
        LicenseServer.QueryCartridge(null, out remaining, out total);
        return remaining;
    }

    internal static unsafe long gyi(SIDEngDataCartridge* p)
    {
        long remaining, total;
        LicenseServer.QueryCartridge(null, out remaining, out total);
        return total;
    }

    internal static unsafe void DestroyCartridge(SIDEngDataCartridge* p)
    {
        NativeHeap.Detach(p);
    }
}

// ---- C++ library plumbing (compare, copy, fill, destroy), reached only from Module1 bodies nothing calls ----
internal partial class Module1
{
    /// <summary>
    /// Native operator== of two objects: equal states.
    /// </summary>
    private static unsafe bool Same(void* left, void* right)
    {
        return NativeHeap.SameState(left, right);
    }
    internal static unsafe bool AoiParamsEqual(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool CroppingParamsEqual(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool DespecklingParamsEqual(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool EncodePropsEqual(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool PixelParamsEqual(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool RectangleCroppingParamsEqual(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool RowCacheParamsEqual(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool ScalingParamsEqual(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool ShapefileCroppingParamsEqual(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool TilingParamsEqual(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool WarpParamsEqual(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool NativeCompressionRatioParamsEquals(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool NativeCrsEquals(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool NativeDataSinkEquals(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool NativeDataSourceEquals(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool NativeEncodeJobEquals(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool NativeExpressServerParamsEquals(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool NativeLasSinkEquals(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool NativeLasSourceEquals(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool NativeLazSinkEquals(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool NativeLazSourceEquals(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool NativeLidarSinksEqual(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool NativeLidarSourcesEqual(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool NativeMg4SinkEquals(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool NativeMg4SourceEquals(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool NativeMosaicSourceEquals(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool NativePdalSinkEquals(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool NativePdalSourceEquals(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool NativePixelEquals(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool NativeSingleLidarSourcesEqual(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool NativeTxtSourceEquals(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool RasterSourceEquals(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool haf(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool har(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool has(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool hat(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool hau(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool haw(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool hay(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool hbe(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool hbl(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool hbm(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool hbn(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool hbo(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool hbp(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool hbs(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool hbt(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool hbx(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool hci(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool hcm(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool hcn(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool hcp(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool hcq(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool hct(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool hcv(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool hcw(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool hda(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool hdd(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool hdf(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool hdg(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool hdh(void* left, void* right) { return Same(left, right); }
    internal static unsafe bool hdi(void* left, void* right) { return Same(left, right); }

    internal static unsafe void AssignCompressionRatioParams(void* dst, void* src) { NativeHeap.Copy(dst, src); }
    internal static unsafe void CopyCompressionRatioParams(void* dst, void* src) { NativeHeap.Copy(dst, src); }
    internal static unsafe void AssignNitfSegment(void* dst, void* src) { NativeHeap.Copy(dst, src); }
    internal static unsafe void AssignNativePointInfo(void* dst, void* src) { NativeHeap.Copy(dst, src); }
    internal static unsafe void AssignTilingParams(void* dst, void* src) { NativeHeap.Copy(dst, src); }
    internal static unsafe void CopyTilingParams(void* dst, void* src) { NativeHeap.Copy(dst, src); }
    internal static unsafe void CopyDataSourceFields(void* dst, void* src) { NativeHeap.Copy(dst, src); }
    internal static unsafe void CopyConstructNativeString(void* dst, void* src) { NativeHeap.Copy(dst, src); }

    internal static unsafe T* CopyColorBalancingParams<T>(T* dst, T* src) where T : unmanaged { return (T*)NativeHeap.Copy(dst, src); }
    internal static unsafe T* CopyConstructLidarRasterSource<T>(T* dst, T* src) where T : unmanaged { return (T*)NativeHeap.Copy(dst, src); }
    internal static unsafe T* CopyLtiPixel<T>(T* dst, T* src) where T : unmanaged { return (T*)NativeHeap.Copy(dst, src); }
    internal static unsafe T* CopyPixelParams<T>(T* dst, T* src) where T : unmanaged { return (T*)NativeHeap.Copy(dst, src); }
    internal static unsafe T* CopyConstructMosaicLidarSourceEx<T>(T* dst, T* src) where T : unmanaged { return (T*)NativeHeap.Copy(dst, src); }
    internal static unsafe T* CopyConstructNitfMetadataParams<T>(T* dst, T* src) where T : unmanaged { return (T*)NativeHeap.Copy(dst, src); }
    internal static unsafe T* CopyWarpParams<T>(T* dst, T* src) where T : unmanaged { return (T*)NativeHeap.Copy(dst, src); }
    internal static unsafe T* ConstructNativeRecord<T>(T* dst, T* src) where T : unmanaged { return (T*)NativeHeap.Copy(dst, src); }

    internal static unsafe void DestroyParams(void* p) { NativeHeap.Detach(p); }
    internal static unsafe void DestroyPointInfo(void* p) { NativeHeap.Detach(p); }
    internal static unsafe void DestructPointInfo(void* p) { NativeHeap.Detach(p); }
    internal static unsafe void DestroyQueueBlock(void* p) { NativeHeap.Detach(p); }
    internal static unsafe void FreeBufferBlock(void* p) { NativeHeap.Detach(p); }
    internal static unsafe void FreeCursorBlock(void* p) { NativeHeap.Detach(p); }
    internal static unsafe void FreePayloadBlock(void* p) { NativeHeap.Detach(p); }
    internal static unsafe void fqf(void* p) { NativeHeap.Detach(p); }
    internal static unsafe void fqm(void* p) { NativeHeap.Detach(p); }
    internal static unsafe void fqu(void* p) { NativeHeap.Detach(p); }
    internal static unsafe void TidyLidarSourceVector(void* p) { NativeHeap.Detach(p); }
    internal static unsafe void FinishNativeRecord(void* p) { NativeHeap.Detach(p); }
    internal static unsafe void hba(void* p) { NativeHeap.Detach(p); }
    internal static unsafe void hbb(void* p) { NativeHeap.Detach(p); }
    internal static unsafe void gul(void* p) { NativeHeap.Detach(p); }

    internal static unsafe void ResetParams(void* p)
    {
        NativeHeap.Attach(p, new NativeState(GetNativeKind(p)));
    }

    internal static unsafe void DestructLidarSourceRef(void* p, uint count)
    {
        NativeHeap.Detach(p);
    }

    /// <summary>
    /// Copies the objects of [first, last) into the slots from dest; returns the end of dest.
    /// </summary>
    private static unsafe T* CopyRange<T>(T* first, T* last, T* dest) where T : unmanaged
    {
        for (T* p = first; p < last; p++, dest++)
            NativeHeap.Copy(dest, p);
        return dest;
    }

    /// <summary>
    /// Gives count slots from first an empty object each; returns their end.
    /// </summary>
    private static unsafe T* FillRange<T>(T* first, ulong count) where T : unmanaged
    {
        for (ulong i = 0; i < count; i++, first++)
            NativeHeap.Attach(first, new NativeState(typeof(T).Name));
        return first;
    }
    internal static unsafe T* UninitializedCopy<T>(T* first, T* last, T* dest, void* allocator) where T : unmanaged { return CopyRange(first, last, dest); }
    internal static unsafe T* UninitializedCopyNativeEntries<T>(T* first, T* last, T* dest, void* allocator) where T : unmanaged { return CopyRange(first, last, dest); }
    internal static unsafe T* UninitializedCopyNativeStrings<T>(T* first, T* last, T* dest, void* allocator) where T : unmanaged { return CopyRange(first, last, dest); }
    internal static unsafe T* UninitializedCopyNitfSegments<T>(T* first, T* last, T* dest, void* allocator) where T : unmanaged { return CopyRange(first, last, dest); }
    internal static unsafe T* fcq<T>(T* first, T* last, T* dest, void* allocator) where T : unmanaged { return CopyRange(first, last, dest); }
    internal static unsafe T* fct<T>(T* first, T* last, T* dest, void* allocator) where T : unmanaged { return CopyRange(first, last, dest); }
    internal static unsafe T* UninitializedFillNativeStrings<T>(T* first, ulong count, void* allocator, std.ValueTag tag) where T : unmanaged { return FillRange(first, count); }
    internal static unsafe T* ValueConstructNitfSegments<T>(T* first, ulong count, void* allocator, std.ValueTag tag) where T : unmanaged { return FillRange(first, count); }
    internal static unsafe T* ValueConstructNonUniformParams<T>(T* first, ulong count, void* allocator, std.ValueTag tag) where T : unmanaged { return FillRange(first, count); }
    internal static unsafe T* ValueConstructUniformParams<T>(T* first, ulong count, void* allocator, std.ValueTag tag) where T : unmanaged { return FillRange(first, count); }
    internal static unsafe T* gfv<T>(T* first, ulong count, void* allocator, std.bo tag) where T : unmanaged { return FillRange(first, count); }

    internal static unsafe bool AssignFileSpec(string value, void* p) { return SetNativeValue(p, "Value", value) || true; }
    internal static unsafe bool AssignStringToFileSpec(string value, void* p) { return AssignFileSpec(value, p); }
    internal static unsafe bool WriteStringToFileSpec(string value, void* p) { return AssignFileSpec(value, p); }
    internal static unsafe bool AssignStringToNativeString(string value, void* p) { return AssignFileSpec(value, p); }
    internal static unsafe bool dve(string value, void* p) { return AssignFileSpec(value, p); }

    internal static unsafe void ConvertNativeStringToString(void* p, ref string value)
    {
        value = GetNativeValue<string>(p, "Value", string.Empty);
    }

    internal static unsafe void dvd(void* p, ref string value)
    {
        ConvertNativeStringToString(p, ref value);
    }

    internal static unsafe void AssignNativeStringRange(void* dst, void* src, ulong offset, ulong count)
    {
        string value = GetNativeValue<string>(src, "Value", string.Empty);
        int start = (int)Math.Min((ulong)value.Length, offset);
        SetNativeValue(dst, "Value", value.Substring(start, (int)Math.Min((ulong)(value.Length - start), count)));
    }

    internal static unsafe void TruncateNativeString(void* p, ulong length)
    {
        string value = GetNativeValue<string>(p, "Value", string.Empty);
        if ((ulong)value.Length > length)
            SetNativeValue(p, "Value", value.Substring(0, (int)length));
    }

    internal static unsafe bool NativeStringsMatch(void* left, void* right)
    {
        return GetNativeValue<string>(left, "Value", string.Empty) == GetNativeValue<string>(right, "Value", string.Empty);
    }

    internal static unsafe bool IsFileSpecNull(void* p)
    {
        return string.IsNullOrEmpty(GetNativeValue<string>(p, "Value"));
    }

    /// <summary>
    /// The file spec's path as a new ANSI string the caller owns.
    /// </summary>
    internal static unsafe sbyte* GetFileSpecName(void* p)
    {
        return (sbyte*)Marshal.StringToHGlobalAnsi(GetNativeValue<string>(p, "Value", string.Empty));
    }

    private static unsafe void ReadBlockArray<T>(void* p, ref T[] values)
    {
        T[] stored = GetNativeValue<T[]>(p, "Values");
        values = stored == null ? new T[0] : (T[])stored.Clone();
    }

    private static unsafe bool WriteBlockArray<T>(T[] values, void* p)
    {
        return SetNativeValue(p, "Values", values == null ? null : (T[])values.Clone());
    }
    internal static unsafe void CopyBufferBlockToArray(void* p, ref int[] values) { ReadBlockArray(p, ref values); }
    internal static unsafe bool WriteArrayToBufferBlock(int[] values, void* p) { return WriteBlockArray(values, p); }
    internal static unsafe void CopyFrameBlockToArray(void* p, ref int[] values) { ReadBlockArray(p, ref values); }
    internal static unsafe bool WriteArrayToFrameBlock(int[] values, void* p) { return WriteBlockArray(values, p); }
    internal static unsafe void geh(void* p, ref double[] values) { ReadBlockArray(p, ref values); }
    internal static unsafe bool gei(double[] values, void* p) { return WriteBlockArray(values, p); }
    internal static unsafe void gej(void* p, ref MUniformColorBalancingParams[] values) { ReadBlockArray(p, ref values); }
    internal static unsafe bool gek(MUniformColorBalancingParams[] values, void* p) { return WriteBlockArray(values, p); }
    internal static unsafe void gel(void* p, ref MNonUniformColorBalancingParams[] values) { ReadBlockArray(p, ref values); }
    internal static unsafe bool gem(MNonUniformColorBalancingParams[] values, void* p) { return WriteBlockArray(values, p); }
    internal static unsafe void gen(void* p, ref string[] values) { ReadBlockArray(p, ref values); }
    internal static unsafe bool geo(string[] values, void* p) { return WriteBlockArray(values, p); }
    internal static unsafe void gfe(void* p, ref MNITFSegment[] values) { ReadBlockArray(p, ref values); }
    internal static unsafe bool gff(MNITFSegment[] values, void* p) { return WriteBlockArray(values, p); }

    internal static unsafe bool gaj(ObservableCollection<MRasterSource> sources, void* p)
    {
        return WriteBlockArray(sources.ToArray(), p);
    }

    internal static unsafe bool gak(ObservableCollection<MRasterSource> sources, void* p)
    {
        return WriteBlockArray(sources.ToArray(), p);
    }

    internal static unsafe bool AssignCrsToPointer(CoordinateReferenceSystem crs, TelveLix.CRS** dst)
    {
        *dst = crs == null ? null : (TelveLix.CRS*)CopyNativeObject(crs.getImp());
        return true;
    }

    internal static unsafe bool AssignPointInfoPointer(PointInfo info, TelveLix.PointInfoData* dst)
    {
        return SetNativeValue(dst, "FieldInfo", info) || true;
    }

    internal static unsafe bool WriteScalingParams(MScalingParams src, TelveLix.ScalingParams* dst)
    {
        NativeHeap.Copy(dst, src.getImp());
        return true;
    }

    /// <summary>
    /// Reference counts of shared native objects.
    /// </summary>
    internal static unsafe void RetainObject(void* p)
    {
        SetNativeValue(p, "RefCount", GetNativeValue<int>(p, "RefCount") + 1);
    }

    internal static unsafe void ReleaseObject(void* p)
    {
        int count = GetNativeValue<int>(p, "RefCount") - 1;
        if (count < 0)
            NativeHeap.Detach(p);
        else
            SetNativeValue(p, "RefCount", count);
    }

    internal static unsafe void guv(void* p)
    {
        RetainObject(p);
    }

    internal static unsafe void guw(void* p)
    {
        ReleaseObject(p);
    }

    internal static unsafe void guw(ulong p)
    {
        ReleaseObject((void*)p);
    }

    internal static unsafe void RetainMosaicLidarSourceEx(void* p)
    {
        RetainObject(p);
    }

    internal static unsafe TelveLix.LTIDynamicRangeFilter* DefaultDynamicRangeFilter()
    {
        return (TelveLix.LTIDynamicRangeFilter*)ConstructNativeObject(NativeHeap.Allocate((ulong)IntPtr.Size), "LTIDynamicRangeFilter");
    }

    internal static unsafe TelveLix.LidarImageReader* DefaultImageReader()
    {
        return (TelveLix.LidarImageReader*)ConstructNativeObject(NativeHeap.Allocate((ulong)IntPtr.Size), "LidarImageReader");
    }

    internal static unsafe TelveLix.LTIApplyPixelLookupTableFilter* DefaultLookupTableFilter()
    {
        return (TelveLix.LTIApplyPixelLookupTableFilter*)ConstructNativeObject(NativeHeap.Allocate((ulong)IntPtr.Size), "LTIApplyPixelLookupTableFilter");
    }

    /// <summary>
    /// A source's XML metadata node; the stand-in reads no XML metadata, so there is none.
    /// </summary>
    internal static unsafe TelveLix.XMLParser* FindRasterSourceXmlNode(TelveLix.RasterSource* source, sbyte* tag, sbyte* kind)
    {
        return null;
    }

    /// <summary>
    /// Writes the source's state into the stream object.
    /// </summary>
    internal static unsafe void WriteRasterSourceToStream(TelveLix.RasterSource* source, std.ExceptionData* stream, int depth)
    {
        NativeHeap.Copy(stream, source);
    }

    internal static unsafe void hao(void* manager, uint numImages)
    {
        SetNativeValue(manager, "NumImages", numImages);
    }
}
