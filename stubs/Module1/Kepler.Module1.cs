// Stand-in for the native engine behind Kepler.exe: the Module1 functions, constants and statics the
// program calls and defines nowhere. Native objects are blocks holding a handle to a managed state object
// (NativeHeap); image properties are read with System.Drawing; status texts come from the string table.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using GeoEngineCLR;
using Kepler;
using NativeEngine;

internal partial class Module1
{
    // ---- J2K defaults (PrefsJ2KAdvancedDlg.RestoreDefaults) and other constants ----

    internal const int DefaultJ2KStripHeight = 64;
    internal const int DefaultJ2KQualityLayers = 8;
    internal const bool DefaultJ2KUseTileSize = false;
    internal const int DefaultJ2KTileWidth = 1024;
    internal const int DefaultJ2KTileHeight = 1024;
    internal const bool DefaultJ2KUseFlushPeriod = false;
    internal const int DefaultJ2KFlushPeriod = 1024;
    internal const bool DefaultJ2KMetadataGML = false;
    internal const TelveLix.J2KProgressionOrder DefaultJ2KProgressionOrder = TelveLix.J2KProgressionOrder.RPCL;
    internal const int DefaultJ2KCodeblockWidth = 64;
    internal const int DefaultJ2KCodeblockHeight = 64;
    internal const TelveLix.J2KTilePartFlags DefaultJ2KTileParts = 0;
    internal const bool DefaultJ2KUsePacketLengthMarkers = false;
    internal const bool DefaultJ2KUse97Wavelet = true;
    internal const bool DefaultJ2KUseTileLengthMarkers = false;
    internal const int DefaultJ2KTileLengthMarkers = 1;
    internal const bool DefaultJ2KUsePrecincts = false;
    internal const int DefaultJ2KPrecinctSize = 256;

    /// <summary>Most tiles a JPEG 2000 codestream holds (tile indices are 16-bit).</summary>
    internal const int k_iJ2KMaxTiles = 65535;

    /// <summary>The compression ratio shown for lossless encoding.</summary>
    internal const float fLOSSLESS_ENCODE_RATIO = 1.0f;

    /// <summary>Span of the gamma slider's log scale in decades (InitLogScaleFactor sets the same value).</summary>
    internal static double tf = Math.Log10(10D) - Math.Log10(0.1D);

    /// <summary>Range ComputeClampedHalfSize keeps its result in.</summary>
    internal const int aej = 64;
    internal const int aev = 512;

    internal static readonly char[] pszHELP_DOCSDIR = "docs".ToCharArray();
    internal static readonly char[] pszHELP_GUIDIR = "gui".ToCharArray();
    internal static readonly char[] pszHELP_FILENAME = "index.html".ToCharArray();
    internal static readonly char[] pszPREVIEW_FILENAME = "kepler_preview".ToCharArray();

    // ---- memory ----

    internal static unsafe void* @new(ulong size)
    {
        return NativeHeap.Allocate(size);
    }

    internal static unsafe void delete(void* block, ulong size)
    {
        NativeHeap.Free(block);
    }

    internal static unsafe void delete(void* block, int size)
    {
        NativeHeap.Free(block);
    }

    internal static unsafe void delete(void* block)
    {
        NativeHeap.Free(block);
    }

    /// <summary>Frees count elements of size bytes that hold no state handle.</summary>
    internal static unsafe void aik(void* block, ulong count, ulong size)
    {
        if (block != null)
            Marshal.FreeHGlobal((IntPtr)block);
    }

    internal static void biq(long handle)
    {
        GCHandle.FromIntPtr(new IntPtr(handle)).Free();
    }

    internal static void biq(ulong handle)
    {
        biq((long)handle);
    }

    internal static void EarlyForcedModuleLoad()
    {
        // Loads the engine stand-in's assembly before the form needs it.
        RuntimeHelpers.RunClassConstructor(typeof(StatusCodes).TypeHandle);
    }

    // ---- construct, copy, destroy ----

    internal static unsafe TelveLix.AOIParams* ajk(TelveLix.AOIParams* a)
    {
        NativeState state = new NativeState("AOIParams");
        state.Set("Method", (int)TelveLix.AOIParams.MethodType.Weight);
        state.Set("Weight", 2.0f);
        state.Set("Shift", 1);
        state.Set("NumLevels", 1);
        state.Set("CompressionRatio", 20.0f);
        return (TelveLix.AOIParams*)NativeHeap.Attach(a, state);
    }

    internal static unsafe TelveLix.AOIParams* ajk(TelveLix.AOIParams* a, TelveLix.AOIParams* src)
    {
        if (NativeHeap.State(src) == null)
            return ajk(a);
        return (TelveLix.AOIParams*)NativeHeap.Copy(a, src);
    }

    internal static unsafe Profile* bnh(Profile* a)
    {
        return (Profile*)NativeHeap.Attach(a, new ProfileState());
    }

    internal static unsafe void bni(Profile* a)
    {
        NativeHeap.Detach(a);
    }

    internal static unsafe void bnj(Profile* dst, Profile* src)
    {
        NativeHeap.Copy(dst, src);
    }

    internal static unsafe TelveLix.EncodeProps.OutputFormatENUM GetProfileOutputFormat(Profile* a)
    {
        return a->getProfile().OutputFormat;
    }

    internal static unsafe LTUtilCriticalSection* ConstructCriticalSection(LTUtilCriticalSection* a)
    {
        return (LTUtilCriticalSection*)NativeHeap.Attach(a, new object());
    }

    internal static unsafe void InitializeCriticalSection(LTUtilCriticalSection* a)
    {
        NativeHeap.Get<object>(a);
    }

    internal static unsafe void DestroyCriticalSection(LTUtilCriticalSection* a)
    {
        NativeHeap.Detach(a);
    }

    internal static unsafe TelveLix.ExpressServerParams* InitExpressServerParams(TelveLix.ExpressServerParams* a)
    {
        return (TelveLix.ExpressServerParams*)NativeHeap.Attach(a, new ExpressServerParamsState());
    }

    internal static unsafe TelveLix.ExpressServerParams* CopyExpressServerParams(TelveLix.ExpressServerParams* dst, TelveLix.ExpressServerParams* src)
    {
        return (TelveLix.ExpressServerParams*)NativeHeap.Copy(dst, src);
    }

    internal static unsafe TelveLix.LTFileSpec* CopyLTFileSpec(TelveLix.LTFileSpec* dst, TelveLix.LTFileSpec* src)
    {
        return (TelveLix.LTFileSpec*)NativeHeap.Copy(dst, src);
    }

    internal static unsafe void DestroyLTFileSpec(TelveLix.LTFileSpec* a)
    {
        NativeHeap.Detach(a);
    }

    /// <summary>Destructors: the object's state goes, its block stays with the caller.</summary>
    internal static unsafe void bim(TelveLix.Params* a)
    {
        NativeHeap.Detach(a);
    }

    internal static unsafe void bjn(TelveLix.CroppingParams* a)
    {
        NativeHeap.Detach(a);
    }

    internal static unsafe void blx(TelveLix.LTISceneBuffer* a)
    {
        a->Destructor();
    }

    internal static unsafe void bxm(TelveLix.XMLParser* a)
    {
        NativeHeap.Detach(a);
    }

    internal static unsafe void alm(std.ao* a)
    {
        NativeHeap.Detach(a);
    }

    internal static unsafe void avj(MosaicTileDescriptor* dst, MosaicTileDescriptor* src)
    {
        NativeHeap.Copy(dst, src);
    }

    internal static unsafe void awl(StdAllocatorBase* a)
    {
        // The allocator holds no state, so destroying it releases nothing.
    }

    /// <summary>Assigns count characters of src from pos (to the end when fewer remain) to dst.</summary>
    internal static unsafe void aiy(std.ak* dst, std.ak* src, ulong pos, ulong count)
    {
        string s = NativeHeap.State<string>(src) ?? "";
        int start = (int)Math.Min(pos, (ulong)s.Length);
        int length = (int)Math.Min(count, (ulong)(s.Length - start));
        NativeHeap.Attach(dst, s.Substring(start, length));
    }

    /// <summary>The initial value of an empty slot (no object).</summary>
    internal static long bko()
    {
        return 0L;
    }

    /// <summary>Unlocks the mutex a monitor holds.</summary>
    internal static unsafe void bvv(ulong mutex)
    {
        ((TelveLix.LTUtilMutex*)mutex)->unlock();
    }

    // ---- graphing histogram: a GCHandle to its bin counts ----

    internal static unsafe void asm(Kepler.GraphingHistogram* a)
    {
        NativeHeap.Attach(a, new long[GetHistogramBinCount()]);
    }

    internal static unsafe void asn(Kepler.GraphingHistogram* dst, Kepler.GraphingHistogram* src)
    {
        long[] bins = NativeHeap.State<long[]>(src);
        if (bins != null)
            NativeHeap.Attach(dst, bins.Clone());
    }

    /// <summary>The largest (max) or smallest bin count.</summary>
    internal static unsafe long asg(Kepler.GraphingHistogram* a, bool max)
    {
        long[] bins = NativeHeap.State<long[]>(a);
        if (bins == null || bins.Length == 0)
            return 0L;
        long res = bins[0];
        foreach (long n in bins)
            res = max ? Math.Max(res, n) : Math.Min(res, n);
        return res;
    }

    /// <summary>Counts the samples of the band of the image into the histogram's bins (8-bit samples).</summary>
    internal static unsafe bool ComputeGraphingHistogram(Kepler.GraphingHistogram* hist, TelveLix.LTIImageStage* image, int band)
    {
        ImageStageState s = NativeHeap.State<ImageStageState>(image);
        if (hist == null || s == null || band < 0 || band >= s.NumBands)
            return false;
        long[] bins = new long[GetHistogramBinCount()];
        using (Bitmap bmp = s.Read())
        {
            for (int y = 0; y < bmp.Height; y++)
                for (int x = 0; x < bmp.Width; x++)
                {
                    Color c = bmp.GetPixel(x, y);
                    bins[band == 0 ? c.R : band == 1 ? c.G : c.B]++;
                }
        }
        NativeHeap.Attach(hist, bins);
        return true;
    }

    internal static unsafe long GetHistogramBin(Kepler.GraphingHistogram* hist, int bin)
    {
        long[] bins = NativeHeap.State<long[]>(hist);
        return (bins == null || bin < 0 || bin >= bins.Length) ? 0L : bins[bin];
    }

    // ---- pixels ----

    internal static unsafe TelveLix.LTISample* GetPixelSample(TelveLix.LTIPixel* pixel, ushort band)
    {
        return pixel->getSample(band);
    }

    internal static unsafe double GetSampleValue(TelveLix.LTISample* sample)
    {
        return sample->getValue();
    }

    /// <summary>Number of samples (bands) of the pixel; 0 for a block that holds none.</summary>
    internal static unsafe ushort bkf(TelveLix.LTIPixel* a)
    {
        PixelState s = NativeHeap.State<PixelState>(a);
        return (ushort)(s == null ? 0 : s.Samples.Count);
    }

    // ---- status texts ----

    private static readonly Dictionary<string, IntPtr> s_ansi = new Dictionary<string, IntPtr>();

    /// <summary>A null-terminated ANSI copy of the text, kept for the life of the process.</summary>
    private static unsafe sbyte* Ansi(string text)
    {
        if (text == null)
            return null;
        lock (s_ansi)
        {
            IntPtr p;
            if (!s_ansi.TryGetValue(text, out p))
                s_ansi[text] = p = Marshal.StringToHGlobalAnsi(text);
            return (sbyte*)p;
        }
    }

    internal static unsafe sbyte* getRawStatusString(uint status)
    {
        string key = StatusCodes.Key(status);
        return key == null ? null : Ansi(Strings.GetString(key));
    }

    internal static unsafe sbyte* getLastStatusString(uint status)
    {
        return getRawStatusString(status);
    }

    internal static unsafe sbyte* bsj(uint status)
    {
        return getRawStatusString(status);
    }

    internal static unsafe sbyte* bxw(TelveLix.DespecklingParams.Format format)
    {
        return Ansi(format.ToString());
    }

    // ---- licence-related edition flags: the stand-in is no trial (bio), unlimited (bin) or remote (bip) edition ----

    internal static bool bin()
    {
        return false;
    }

    internal static bool bio()
    {
        return false;
    }

    internal static bool bip()
    {
        return false;
    }

    // ---- GDAL data, thumbnails, J2K tile parts ----

    /// <summary>0 when the GDAL data folder (GDAL_DATA, or Debian's /usr/share/gdal) exists, else 1.</summary>
    internal static int bsl()
    {
        string dir = Environment.GetEnvironmentVariable("GDAL_DATA");
        if (string.IsNullOrEmpty(dir))
            dir = "/usr/share/gdal";
        return Directory.Exists(dir) ? 0 : 1;
    }

    /// <summary>Width of a thumbnail whose longer side is iThumbnail (never wider than the image).</summary>
    internal static int bsp(int iWidth, int iHeight, int iThumbnail, TelveLix.EncodeProps.OutputFormatENUM eiFormat)
    {
        int longer = Math.Max(iWidth, iHeight);
        if (longer <= 0 || iThumbnail >= longer)
            return Math.Max(iWidth, 0);
        return Math.Max(1, (int)Math.Round((double)iWidth * iThumbnail / longer));
    }

    /// <summary>Size of the image at zoom level iZoom (each level halves it, rounding up).</summary>
    internal static unsafe void bsq(int iWidth, int iHeight, int iZoom, int* iThumbWidth, int* iThumbHeight)
    {
        double scale = Math.Pow(2, Math.Max(iZoom, 0));
        *iThumbWidth = Math.Max(1, (int)Math.Ceiling(iWidth / scale));
        *iThumbHeight = Math.Max(1, (int)Math.Ceiling(iHeight / scale));
    }

    /// <summary>The largest thumbnail: the image's longer side.</summary>
    internal static int bsr(int iWidth, int iHeight, TelveLix.EncodeProps.OutputFormatENUM eiFormat)
    {
        return Math.Max(iWidth, iHeight);
    }

    /// <summary>
    /// Whether tile parts may be split on the flag's progression variable: only on R, L or C when it comes
    /// before the position (P) in the progression order.
    /// </summary>
    internal static bool bof(TelveLix.J2KProgressionOrder eiOrder, TelveLix.J2KTilePartFlags eiFlag)
    {
        if (eiOrder == TelveLix.J2KProgressionOrder.INVALID_ORDER)
            return false;
        string order = eiOrder.ToString();
        char letter = eiFlag == TelveLix.J2KTilePartFlags.TILEPART_RESPONSIVE ? 'R'
            : eiFlag == TelveLix.J2KTilePartFlags.TILEPART_LOCATION ? 'L' : 'C';
        return order.IndexOf(letter) < order.IndexOf('P');
    }

    // ---- encode settings ----

    // ---- encode settings the program sets by name on a job's EncodeProps ----

    private const string EncodeValuePrefix = "Value:";

    internal static unsafe T GetEncodeValue<T>(TelveLix.EncodeProps* props, string name, T dflt)
    {
        NativeState s = props == null ? null : NativeHeap.State(props) as NativeState;
        return s == null ? dflt : s.Get(EncodeValuePrefix + name, dflt);
    }

    internal static unsafe void SetEncodeValue(TelveLix.EncodeProps* props, string name, object value)
    {
        NativeState s = props == null ? null : NativeHeap.State(props) as NativeState;
        if (s != null)
            s.Set(EncodeValuePrefix + name, value);
    }

    internal static unsafe IEnumerable<string> GetEncodeValueNames(TelveLix.EncodeProps* props)
    {
        NativeState s = props == null ? null : NativeHeap.State(props) as NativeState;
        var names = new List<string>();
        if (s != null)
            foreach (string key in s.Names)
                if (key.StartsWith(EncodeValuePrefix))
                    names.Add(key.Substring(EncodeValuePrefix.Length));
        return names;
    }

    internal static unsafe TelveLix.EncodeProps* GetEncodeProps(MEncodeJob job)
    {
        return job == null ? null : (TelveLix.EncodeProps*)job.getIntPtrEncodeProps().ToPointer();
    }

    private static readonly Dictionary<string, IntPtr> s_imageDims = new Dictionary<string, IntPtr>();

    /// <summary>
    /// Width, height, bands and data type of the job's input, read with System.Drawing (kept per file and
    /// modification time); null when there is no input or the stand-in cannot read its format. A mosaic
    /// is as wide and high as the engine makes it from all its tiles, with its first tile's bands.
    /// </summary>
    internal static unsafe ImageDims* GetImageProps(MEncodeJob job)
    {
        MDataSource source = job != null ? job.DataSource : null;
        string path = source != null ? source.FirstPath : null;
        if (string.IsNullOrEmpty(path) || !File.Exists(path))
            return null;
        string key = path + "|" + File.GetLastWriteTimeUtc(path).Ticks;
        MMosaicRasterSource mosaic = source as MMosaicRasterSource;
        if (mosaic != null)
        {
            foreach (MRasterSource tile in mosaic.Sources)
                key += "|" + tile.FirstPath + "|" + File.GetLastWriteTimeUtc(tile.FirstPath).Ticks;
        }
        lock (s_imageDims)
        {
            IntPtr p;
            if (s_imageDims.TryGetValue(key, out p))
                return (ImageDims*)p;
            ImageDims dims;
            try
            {
                using (Bitmap bmp = new Bitmap(path))
                {
                    ImageStageState image = new ImageStageState { Image = bmp };
                    dims.width = image.Width;
                    dims.height = image.Height;
                    dims.numBands = image.NumBands;
                    dims.dataType = image.DataType;
                }
                if (mosaic != null)
                {
                    MImageProps whole = mosaic.InputImageProps;
                    if (whole == null)
                        return null;
                    dims.width = (int)whole.Width;
                    dims.height = (int)whole.Height;
                }
            }
            catch (ArgumentException)
            {
                return null;
            }
            catch (OutOfMemoryException)
            {
                // System.Drawing's answer to a file it cannot decode.
                return null;
            }
            ImageDims* block = (ImageDims*)NativeHeap.Allocate((ulong)sizeof(ImageDims));
            *block = dims;
            s_imageDims[key] = (IntPtr)block;
            return block;
        }
    }

    /// <summary>Bytes of the image's colour bands (no alpha): width x height x bands x sample size.</summary>
    internal static unsafe long GetColorSpaceAdjustedImageSize(ImageDims* dims)
    {
        if (dims == null)
            return 0L;
        int bytes;
        switch (dims->dataType)
        {
            case LTIDataType.LTI_DATATYPE_UINT16:
            case LTIDataType.LTI_DATATYPE_SINT16: bytes = 2; break;
            case LTIDataType.LTI_DATATYPE_UINT32:
            case LTIDataType.LTI_DATATYPE_SINT32:
            case LTIDataType.LTI_DATATYPE_FLOAT32: bytes = 4; break;
            case LTIDataType.LTI_DATATYPE_FLOAT64: bytes = 8; break;
            default: bytes = 1; break;
        }
        return (long)dims->width * dims->height * dims->numBands * bytes;
    }

    /// <summary>
    /// A mosaic whose tiles are all MrSID images is best composited as a MrSID mosaic, any other mosaic is
    /// encoded as an image mosaic; a single image keeps the job's operation.
    /// </summary>
    internal static GeoEngineCLR.EncodeOperationENUM GetOptimalEncodeOperation(Kepler.EncodeSettings settings)
    {
        MEncodeJob job = settings.EncodeJob;
        MMosaicRasterSource mosaic = job != null ? job.DataSource as MMosaicRasterSource : null;
        if (mosaic == null)
            return (GeoEngineCLR.EncodeOperationENUM)settings.getEncodeOp();
        MDataSource tiles = mosaic;
        int count = tiles.NumChildren;
        for (int i = 0; i < count; i++)
        {
            if (!(tiles.getChild(i) is MMrSIDRasterSource))
                return GeoEngineCLR.EncodeOperationENUM.Encode_ImageMosaic;
        }
        return count > 0 ? GeoEngineCLR.EncodeOperationENUM.ENCODE_OP_COMPOSITE : GeoEngineCLR.EncodeOperationENUM.Encode_ImageMosaic;
    }

    /// <summary>
    /// Queries the job's input: every source file must exist and a raster input must be readable. On success
    /// the settings are marked initialized; on failure stAddendum says why.
    /// </summary>
    internal static Kepler.StatusENUM bbk(ref Kepler.EncodeSettings settings, ref string stAddendum)
    {
        MEncodeJob job = settings != null ? settings.EncodeJob : null;
        MDataSource source = job != null ? job.DataSource : null;
        if (source == null)
        {
            stAddendum = DescribeErrorCode(StatusCodes.Failure);
            return Kepler.StatusENUM.GX_ERROR;
        }
        int count = source.NumSources;
        for (int i = 0; i < count; i++)
        {
            string path = source.getSource(i).FirstPath;
            if (!string.IsNullOrEmpty(path) && !File.Exists(path))
            {
                stAddendum = string.Format("{0}\n{1}", DescribeErrorCode(StatusCodes.FileNotFound), path);
                return Kepler.StatusENUM.GX_ERROR;
            }
        }
        MRasterSource raster = job.RasterSource;
        if (source.IsRasterInput && raster != null)
        {
            using (MImageProps props = raster.OutputImageProps)
            {
                if (props == null)
                {
                    stAddendum = string.Format("{0}\n{1}", DescribeErrorCode(StatusCodes.UnsupportedFormat), source.FirstPath);
                    return Kepler.StatusENUM.GX_ERROR;
                }
            }
        }
        settings.bImagePropsInitialized = true;
        return Kepler.StatusENUM.GX_OK;
    }

    internal static void InitializeImageProperties(ref Kepler.EncodeSettings settings, ref string stAddendum)
    {
        bbk(ref settings, ref stAddendum);
    }

    /// <summary>
    /// Fills the dynamic-range choices: none, per band and merged (each also snapped), and the RGB ones when
    /// the job's image has at least three bands.
    /// </summary>
    internal static void FillDynamicRangeList(ComboBox combo, Kepler.EncodeSettings settings)
    {
        if (combo == null)
            return;
        combo.Items.Clear();
        foreach (int value in new[] { 0, 1, 3, 5, 7 })
            combo.Items.Add(GetDynamicRangeName(value));
        MEncodeJob job = settings != null ? settings.EncodeJob : null;
        MRasterSource raster = job != null ? job.RasterSource : null;
        if (raster != null && raster.NumBands >= 3)
        {
            combo.Items.Add(GetDynamicRangeName(9));
            combo.Items.Add(GetDynamicRangeName(11));
        }
    }
}
