/*
 * Holds every setting for one encode job in an object paired with a native MEncodeJob. The
 * EncodeJob setter links the job back to these settings, so code holding either side can reach the
 * other. The constructor first creates a job and the display, crop and credential objects, then
 * ResetContent writes defaults into all of them, partly from private static fields. CopyTo and
 * Copy clone the settings onto another instance, with either a given job or a copy of this one.
 * AssignJobID hands out ids from one static counter shared by every instance. Static helpers
 * translate the colour-space and histogram-match enums to and from native or display forms, and
 * the size estimators get image dimensions from Module1.
 */
using System;

namespace Kepler
{
    /// <summary>
    /// Provides a consolidated view of all encoder parameters for a given dataset.
    /// </summary>
    public partial class EncodeSettings : global::System.IDisposable, global::GeoEngineCLR.IGxEncodeSettings
    {
        public string stOutputDirectory;
        public bool bImagePropsInitialized;
        public bool bShowQueryImageFailure;
        public long iEncodeCharge;
        public long iFileSize;
        public ColorSpaceENUM eiColorSpace;
        public bool bHasInternalColorTransform;
        public bool bOperationRequiresEncode;
        public bool bIsComposite;
        public int iSourceLevels;
        public int iMaxLevels;
        public int iMaxBitsOfPrecision;
        /// <summary>
        /// Native job these settings belong to, exposed as both EncodeJob and job. When it is
        /// assigned through EncodeJob, the job points back here through its EncodeSettings
        /// property.
        /// </summary>
        private global::GeoEngineCLR.MEncodeJob m_encodeJob;
        /// <summary>
        /// The four display sets are allocated once in the constructor. ResetContent resets them in
        /// place and CopyTo passes them to DisplayProps.Assign, so a reference handed out by a
        /// getter stays tied to this instance until one of the setters swaps it.
        /// </summary>
        private DisplayProps m_sourceDisplayProps;
        private DisplayProps m_defaultDisplayProps;
        private DisplayProps m_defPreviewDisplayProps;
        private DisplayProps m_previewDisplayProps;
        private string _GeoUnits;
        private bool m_IsSelected;
        private bool m_useRGBVertices;
        private bool m_useCustomGradient;
        private float m_customGradientMin;
        private float m_customGradientMax;
        private float m_zScale;
        private float m_pointSize;
        private float m_threshold;
        private uint m_maxNumPointsToRead;
        private string m_thresholdOperator;
        private string m_alphaChannel;
        private string m_thresholdChannel;
        /// <summary>
        /// Holds -1 after ResetContent until AssignJobID runs. Equals compares it with a log
        /// entry's JobID.
        /// </summary>
        private int _iJobID;
        /// <summary>
        /// Read by getNThreads. The constructor sets it to 0, and neither ResetContent nor CopyTo
        /// touches it, so a copy target keeps its own value.
        /// </summary>
        private int _nThreads;
        public ColorSpaceModifierENUM eiPreviewColorSpace;
        public CropDisplayProps pCropColors;
        public CropDisplayProps pAOIColors;
        public CropDisplayProps pColorBalanceColors;
        public HistogramMatchENUM eiHistogramMatchMethod;
        public string stHistogramMatchTile;
        public string stHistogramMatchFile;
        public bool bHistogramMatchPerBand;
        public bool bVirginOutputColorSpace;
        public string stJ2KProfileName;
        public string stJ2KProfileFile;
        public bool bJ2KPureProfile;
        public global::TelveLix.Nitf.Format eiNITFFormat;
        public ExpressServerCredentials pExpressServerCredentials;
        public int iExpressServerSRID;
        public int iExpressServerUploadLimit;
        public static int iLINEWIDTH_MIN = 1;
        public static int iLINEWIDTH_MAX = 5;
        /// <summary>
        /// Defaults that ResetContent copies into the matching instance fields. Nothing in this
        /// class writes them, so every reset restores the same values.
        /// </summary>
        private static string stDISPLAYNAME = "";
        private static string stOUTPUTDIRECTORY = "";
        private static long iENCODECHARGE = 0;
        private static long iFILESIZE = 0;
        private static uint ulIMAGEHEIGHT = 0;
        private static ColorSpaceENUM eiCOLORSPACE = ColorSpaceENUM.None;
        private static bool bHASINTERNALCOLORTRANSFORM = false;
        private static bool bISCOMPOSITE = false;
        private static bool bHASGEOINFO = false;
        private static int iSOURCELEVELS = 0;
        private static int iMAXLEVELS = 0;
        private static int iMAXBITSOFPRECISION = 0;
        /// <summary>
        /// Last job id handed out, shared by every instance. AssignJobID increments it before using
        /// it, so after ResetJobCounter the next id is 1.
        /// </summary>
        private static int iJOBCOUNTER = 0;

        /// <summary>
        /// The DisplayName is what appears in the table and is the same as the
        /// encode job name.
        /// </summary>
        public virtual string stDisplayName { get { return m_encodeJob.JobName; } }
        public virtual string GeoUnits
        {
            get { return _GeoUnits; }
            set { _GeoUnits = value; }
        }
        public virtual global::GeoEngineCLR.MEncodeJob EncodeJob
        {
            get { return m_encodeJob; }
            // Back-links the new job so it can find these settings. Assigning null clears only
            // this side and leaves the old job still pointing here.
            set
            {
                m_encodeJob = value;
                if (m_encodeJob != null)
                    m_encodeJob.EncodeSettings = ((global::GeoEngineCLR.IGxEncodeSettings)(this));
            }
        }
        public virtual int iJobID
        {
            get { return _iJobID; }
            set { _iJobID = value; }
        }
        public virtual bool IsSelected
        {
            // U1 marshals the bool as a single byte at the interop boundary, as on the other bool
            // members of this class.
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            get { return m_IsSelected; }
            [param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            set { m_IsSelected = value; }
        }
        public virtual bool UseRGBVertices
        {
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            get { return m_useRGBVertices; }
            [param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            set { m_useRGBVertices = value; }
        }
        public virtual bool UseCustomGradientRange
        {
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            get { return m_useCustomGradient; }
            [param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            set { m_useCustomGradient = value; }
        }
        public virtual uint MaxNumPointsToRead
        {
            get { return m_maxNumPointsToRead; }
            set { m_maxNumPointsToRead = value; }
        }
        public virtual float CustomGradientMin
        {
            get { return m_customGradientMin; }
            set { m_customGradientMin = value; }
        }
        public virtual float CustomGradientMax
        {
            get { return m_customGradientMax; }
            set { m_customGradientMax = value; }
        }
        public virtual float ZScale
        {
            get { return m_zScale; }
            set { m_zScale = value; }
        }
        public virtual float PointSize
        {
            get { return m_pointSize; }
            set { m_pointSize = value; }
        }
        public virtual float Threshold
        {
            get { return m_threshold; }
            set { m_threshold = value; }
        }
        public virtual string ThresholdOperator
        {
            get { return m_thresholdOperator; }
            set { m_thresholdOperator = value; }
        }
        public virtual string ThresholdChannel
        {
            get { return m_thresholdChannel; }
            set { m_thresholdChannel = value; }
        }
        public virtual string AlphaChannel
        {
            get { return m_alphaChannel; }
            set { m_alphaChannel = value; }
        }

        /// <summary>
        /// Sets the log entry equality criteria to the database key job_id
        /// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
        public override bool Equals(object o) {
            // Needs an exact type match, so a subclass of LogEntry falls through to base.Equals. A
            // match depends on the job ids alone, so settings whose id is still -1 equal any log
            // entry whose JobID is -1.
            if (o != null && o.GetType() == typeof(global::gxcommon_wpf.LogEntry)) {
                global::gxcommon_wpf.LogEntry candidate = ((global::gxcommon_wpf.LogEntry)(o));
                return (bool)(_iJobID == candidate.JobID);
            }
            // Anything that is not a LogEntry uses the inherited comparison.
            return base.Equals(o);
        }
        /// <summary>
        /// Fetches the native encode props of job from Module1 on every read, as a pointer, so
        /// callers need an unsafe context.
        /// </summary>
        public unsafe global::TelveLix.EncodeProps* pEncodeProps { get { return global::Module1.GetEncodeProps(job); } }
        public virtual void ResetImageQuery()
        {
            // Marks the image properties as not yet queried. Stored values such as eiColorSpace
            // are left as they are.
            bImagePropsInitialized = false;
        }
        public int getNThreads()
        {
            return _nThreads;
        }
        public void setNThreads(int n)
        {
            _nThreads = n;
        }
        public string getOutputFile()
        {
            // Reads through EncodeJob, so this throws NullReferenceException if the job was set to
            // null.
            return EncodeJob.OutputFileName;
        }
        public void setOutputFile(string path)
        {
            EncodeJob.OutputFileName = path;
        }
        public global::GeoEngineCLR.MNITFRasterSource GetFirstNITFRasterSource()
        {
            // Tries the job's raster source as NITF first. If it is not NITF but is a mosaic, the
            // mosaic's first child is tried instead. Any other source, or a mosaic whose first
            // child is not NITF, gives null.
            global::GeoEngineCLR.MNITFRasterSource nitfSource = EncodeJob.RasterSource as global::GeoEngineCLR.MNITFRasterSource;
            if ((nitfSource == null))
            {
                global::GeoEngineCLR.MMosaicRasterSource mosaicSource = EncodeJob.RasterSource as global::GeoEngineCLR.MMosaicRasterSource;
                if ((mosaicSource != null))
                    nitfSource = mosaicSource.getChild(0) as global::GeoEngineCLR.MNITFRasterSource;
            }
            return nitfSource;
        }
        /// <summary>
        /// Returns the displayset from the unaltered source image.
        /// </summary>
        public DisplayProps GetSourceDisplayProps()
        {
            return m_sourceDisplayProps;
        }
        /// <summary>
        /// Returns the default displayset from a natively encoded JPEG2000 image.
        /// </summary>
        public DisplayProps GetDefaultDisplayProps()
        {
            return m_defaultDisplayProps;
        }
        /// <summary>
        /// Returns the default preview displayset from an externally encoded image.
        /// </summary>
        public DisplayProps GetDefaultPreviewDisplayProps()
        {
            return m_defPreviewDisplayProps;
        }
        /// <summary>
        /// Returns the displayset from the output image.
        /// </summary>
        public DisplayProps GetPreviewDisplayProps()
        {
            return m_previewDisplayProps;
        }
        /// <summary>
        /// Stores the displayset from the unaltered source image.
        /// </summary>
        public void SetSourceDisplayProps(DisplayProps props)
        {
            m_sourceDisplayProps = props;
        }
        /// <summary>
        /// Stores the default displayset from a natively encoded JPEG2000 image.
        /// </summary>
        public void SetDefaultDisplayProps(DisplayProps props)
        {
            m_defaultDisplayProps = props;
        }
        /// <summary>
        /// Stores the default preview displayset from an externally encoded image.
        /// </summary>
        public void SetDefaultPreviewDisplayProps(DisplayProps props)
        {
            m_defPreviewDisplayProps = props;
        }
        /// <summary>
        /// Stores the displayset from the output image.
        /// </summary>
        public void SetPreviewDisplayProps(DisplayProps props)
        {
            m_previewDisplayProps = props;
        }
        public EncodeSettings()
        {
            // Create a new encode job explicitly to guard against GxApp::Initialize
            // not getting called.
            EncodeJob = global::GeoEngineCLR.MEncodeJob.create();

            // These objects and the credentials must exist before ResetContent runs, because it
            // resets each of them in place and sets EncodeJob.JobName. Calling it earlier would
            // hit null references.
            m_sourceDisplayProps = new DisplayProps();
            m_defaultDisplayProps = new DisplayProps();
            m_previewDisplayProps = new DisplayProps();
            m_defPreviewDisplayProps = new DisplayProps();
            pCropColors = new CropDisplayProps();
            pAOIColors = new CropDisplayProps();
            pColorBalanceColors = new CropDisplayProps();

            // ServerCredentials during transfer
            pExpressServerCredentials = new ExpressServerCredentials();

            _nThreads = 0;

            ResetContent();
        }
        private void ReleaseResources()
        {
        }
        public void ResetContent()
        {
            // Restores the defaults. Job and image fields come from the private statics, the lidar
            // view fields from fixed values and the lidar preferences, and the owned display, crop
            // and credential objects are reset in place. Threshold, ThresholdChannel, GeoUnits,
            // IsSelected and the thread count are not touched, so they survive a reset.
            EncodeJob.JobName = EncodeSettings.stDISPLAYNAME;
            stOutputDirectory = EncodeSettings.stOUTPUTDIRECTORY;
            bImagePropsInitialized = false;
            bShowQueryImageFailure = true;
            iEncodeCharge = EncodeSettings.iENCODECHARGE;
            iFileSize = EncodeSettings.iFILESIZE;
            eiColorSpace = EncodeSettings.eiCOLORSPACE;
            bHasInternalColorTransform = EncodeSettings.bHASINTERNALCOLORTRANSFORM;
            bOperationRequiresEncode = false;
            bIsComposite = EncodeSettings.bISCOMPOSITE;
            iMaxLevels = EncodeSettings.iMAXLEVELS;
            iMaxBitsOfPrecision = EncodeSettings.iMAXBITSOFPRECISION;
            iSourceLevels = EncodeSettings.iSOURCELEVELS;
            UseCustomGradientRange = false;
            CustomGradientMin = 0.0f;
            CustomGradientMax = 0.0f;
            ZScale = 1.0f;
            UseRGBVertices = true;
            // The point budget takes the viewer buffer size from the lidar preferences as it is at
            // the moment of the reset. A later preference change only takes effect after another
            // reset.
            MaxNumPointsToRead = (uint)Globals.PREFS.getlidarPreferences().ViewerBufferSize;
            PointSize = 1.0f;
            AlphaChannel = "Intensity";
            ThresholdOperator = "<";
            bVirginOutputColorSpace = false;
            stJ2KProfileName = "";
            stJ2KProfileFile = "";
            bJ2KPureProfile = true;
            eiNITFFormat = default(global::TelveLix.Nitf.Format);
            // -1 marks a job id that has not been assigned yet. AssignJobID hands out ids starting
            // from 1.
            _iJobID = -1;
            m_sourceDisplayProps.ResetContent();
            m_defaultDisplayProps.ResetContent();
            m_previewDisplayProps.ResetContent();
            m_defPreviewDisplayProps.ResetContent();
            eiPreviewColorSpace = ColorSpaceModifierENUM.NONE;
            pCropColors.ResetContent();
            pAOIColors.ResetContent();
            pColorBalanceColors.ResetContent();
            eiHistogramMatchMethod = HistogramMatchENUM.NONE;
            stHistogramMatchTile = "";
            stHistogramMatchFile = "";
            bHistogramMatchPerBand = true;
            pExpressServerCredentials.Reset();
            iExpressServerSRID = 0;
            iExpressServerUploadLimit = 0;
        }
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool CopyTo(ref EncodeSettings target)
        {
            // A null job means the target receives m_encodeJob.copy() rather than sharing this
            // job.
            return CopyTo(ref target, null);
        }
        public unsafe long GetColorSpaceAdjustedImageSize()
        {
            // Colour-space adjusted byte size of this job's image, computed by Module1 from the
            // job's image properties.
            return global::Module1.GetColorSpaceAdjustedImageSize(global::Module1.GetImageProps(job));
        }
        public void AssignJobID()
        {
            // The counter is incremented before it is assigned, so ids run 1, 2, 3 and so on. It
            // is shared by all instances and ResetJobCounter restarts it, so ids can repeat after
            // a reset.
            iJOBCOUNTER = (iJOBCOUNTER + 1);
            _iJobID = iJOBCOUNTER;
        }
        public static global::LTIColorSpace ColorSpaceENUMToLTIColorSpace(ColorSpaceENUM eiValue, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    bool hasAlpha, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    bool hasTransform)
        {
            // Each colour space maps to one native code without alpha and another with alpha. For
            // example, RGB gives 1026, or 66562 with alpha. YCbCr with an internal transform
            // yields the same codes as None. Any other value returns 0.
            switch (eiValue)
            {
                case ColorSpaceENUM.GRAYSCALE:
                    return (global::LTIColorSpace)(!hasAlpha ? 257 : 65793);
                case ColorSpaceENUM.None:
                    return (global::LTIColorSpace)(!hasAlpha ? 769 : 66305);
                case ColorSpaceENUM.RGB:
                    return (global::LTIColorSpace)(!hasAlpha ? 1026 : 66562);
                case ColorSpaceENUM.YCbCr:
                    if (hasTransform)
                    {
                        return (global::LTIColorSpace)(!hasAlpha ? 769 : 66305);
                    }
                    else
                    {
                        return (global::LTIColorSpace)(!hasAlpha ? 65281 : 130817);
                    }
            }
            return 0;
        }
        public static ColorSpaceENUM LTIColorSpaceToColorSpaceENUM(global::LTIColorSpace eiValue)
        {
            // Only the no-alpha codes 257, 769 and 1026 are matched here, plus 65281 below. Alpha
            // codes such as 66562 and any unknown value come back as None, so
            // ColorSpaceENUMToLTIColorSpace(RGB, true, x) does not map back to RGB.
            switch (eiValue)
            {
                case ((global::LTIColorSpace)257):
                    return ColorSpaceENUM.GRAYSCALE;
                case ((global::LTIColorSpace)769):
                    return ColorSpaceENUM.None;
                case ((global::LTIColorSpace)1026):
                    return ColorSpaceENUM.RGB;
            }
            return (eiValue == ((global::LTIColorSpace)65281) ? ColorSpaceENUM.YCbCr : ColorSpaceENUM.None);
        }
        public static string HistogramMatchENUMToString(HistogramMatchENUM eiValue)
        {
            // Each named method returns the string for its own key. PREMODE leaves the switch and,
            // like UNDEFINED and unknown values, yields the UNDEFINED string.
            switch (eiValue)
            {
                case HistogramMatchENUM.NONE:
                    return Strings.GetString("NONE");
                case HistogramMatchENUM.HISTOGRAMMATCH_EACHOTHER:
                    return Strings.GetString("HISTOGRAMMATCH_EACHOTHER");
                case HistogramMatchENUM.HISTOGRAMMATCH_TOTILE:
                    return Strings.GetString("HISTOGRAMMATCH_TOTILE");
                case HistogramMatchENUM.HISTOGRAMMATCH_TOFILE:
                    return Strings.GetString("HISTOGRAMMATCH_TOFILE");
                case HistogramMatchENUM.HISTOGRAMMATCH_PREMODE:
                    break;
                case HistogramMatchENUM.HISTOGRAMMATCH_TILT:
                    return Strings.GetString("HISTOGRAMMATCH_TILT");
                case HistogramMatchENUM.UNDEFINED:
                    return Strings.GetString("UNDEFINED");
                default:
                    return Strings.GetString("UNDEFINED");
            }
            return Strings.GetString("UNDEFINED");
        }
        public static HistogramMatchENUM StringToHistogramMatchENUM(string stValue)
        {
            // Compares case-insensitively against the strings HistogramMatchENUMToString produces,
            // in the order EACHOTHER, TOTILE, TOFILE, TILT. The NONE and UNDEFINED strings, and
            // any unmatched or null input, all give NONE.
            return (string.Compare(stValue, Strings.GetString("HISTOGRAMMATCH_EACHOTHER"), true) == 0) ? HistogramMatchENUM.HISTOGRAMMATCH_EACHOTHER : ((string.Compare(stValue, Strings.GetString("HISTOGRAMMATCH_TOTILE"), true) == 0) ? HistogramMatchENUM.HISTOGRAMMATCH_TOTILE : ((string.Compare(stValue, Strings.GetString("HISTOGRAMMATCH_TOFILE"), true) == 0) ? HistogramMatchENUM.HISTOGRAMMATCH_TOFILE : ((string.Compare(stValue, Strings.GetString("HISTOGRAMMATCH_TILT"), true) == 0) ? HistogramMatchENUM.HISTOGRAMMATCH_TILT : HistogramMatchENUM.NONE)));
        }
        public static int GetJobCounter()
        {
            return EncodeSettings.iJOBCOUNTER;
        }
        public static void ResetJobCounter()
        {
            // After this, the next AssignJobID returns 1 again.
            EncodeSettings.iJOBCOUNTER = 0;
        }
        public virtual global::GeoEngineCLR.MLidarSink CreateDefaultSink(OutputFormatENUM format)
        {
            // Builds a new lidar sink for the output format. Only the MG4 sink is configured from
            // the lidar preferences. LAS, LAZ and BPF sinks come back as created, and any other
            // format yields null.
            switch (format)
            {
                case OutputFormatENUM.OutputFormat_MG4L:
                    {
                        // MG4
                        global::GeoEngineCLR.MMG4LidarSink sink = global::GeoEngineCLR.MMG4LidarSink.create();
                        global::TelveLix.LidarAppSupport.SettingsModel lidarPreferences = Globals.PREFS.getlidarPreferences();
                        sink.BlockSize = (int)lidarPreferences.AdvancedOptions.BlockSize;
                        // The index size is four block sizes, so a block size of 5000 gives an
                        // index size of 20000.
                        sink.IndexSize = (int)(lidarPreferences.AdvancedOptions.BlockSize * 4);
                        // A ratio of 1 or below means lossless, stored as ratio 1. For example,
                        // 0.5 becomes lossless, while 20 is passed on as ratio 20.
                        if (lidarPreferences.CompressionRatio <= 1)
                        {
                            sink.CompressionRatio.setupLossless();
                            sink.CompressionRatio.CompressionRatio = 1;
                        }
                        else
                        {
                            sink.CompressionRatio.setupCompressionRatio(lidarPreferences.CompressionRatio);
                        }
                        sink.RemoveCustomVLRs = lidarPreferences.AdvancedOptions.RemoveCustomVLRs;
                        sink.SplitGPSTime = lidarPreferences.AdvancedOptions.SplitGPSTime;
                        return sink;
                    }
                case OutputFormatENUM.OutputFormat_LAS:
                    return global::GeoEngineCLR.MLASLidarSink.create();
                case OutputFormatENUM.OutputFormat_LAZ:
                    return global::GeoEngineCLR.MLAZLidarSink.create();
                case OutputFormatENUM.OutputFormat_BPF:
                    return global::GeoEngineCLR.MPDALLidarSink.create();
                default:
                    break;
            }
            return null;
        }
        public virtual global::GeoEngineCLR.IGxEncodeSettings Copy(global::GeoEngineCLR.MEncodeJob usethismjob)
        {
            EncodeSettings pSettings = null;

            // CopyTo needs an existing target, so the copy is built first. CopyTo then replaces
            // the job that the new instance's constructor created.
            pSettings = new EncodeSettings();

            // Make sure the copy is allocated before the assignment takes place.
            if (!CopyTo(ref pSettings, usethismjob))
            {
                // This happens only when this instance has no job.
                return null;
            }
            else
            {
                return pSettings;
            }
        }
        public virtual global::GeoEngineCLR.EncodeOperationENUM GetOptimalEncodeOperation()
        {
            // Module1 chooses the operation from these settings.
            return global::Module1.GetOptimalEncodeOperation(this);
        }
        /// <summary>
        /// The job these settings belong to (the same object as EncodeJob).
        /// </summary>
        public global::GeoEngineCLR.MEncodeJob job { get { return m_encodeJob; } }
        /// <summary>
        /// The output format of the job's sink, as the native encoder numbers it; OUTPUT_NOTSET
        /// while the job has no sink.
        /// </summary>
        public global::TelveLix.EncodeProps.OutputFormatENUM getOutputFormat()
        {
            // The sink's format number is passed through by a plain cast, so its numbering has to
            // match the native enum.
            global::GeoEngineCLR.MDataSink sink = (m_encodeJob != null) ? m_encodeJob.DataSink : null;
            return (sink == null) ? global::TelveLix.EncodeProps.OutputFormatENUM.OUTPUT_NOTSET : (global::TelveLix.EncodeProps.OutputFormatENUM)sink.Format;
        }
        /// <summary>
        /// The encode operation of a raster job; a job without raster encode props reports the
        /// plain encode.
        /// </summary>
        public global::TelveLix.EncodeProps.EncodeOperationENUM getEncodeOp()
        {
            // Any sink that is not an MEncodeProps, and a missing job, both report
            // ENCODE_OP_ENCODE.
            global::GeoEngineCLR.MEncodeProps props = (m_encodeJob != null) ? m_encodeJob.DataSink as global::GeoEngineCLR.MEncodeProps : null;
            return (props == null) ? global::TelveLix.EncodeProps.EncodeOperationENUM.ENCODE_OP_ENCODE : (global::TelveLix.EncodeProps.EncodeOperationENUM)props.EncodeOperation;
        }
        /// <summary>
        /// True when a shapefile crop writes one output file per polygon.
        /// </summary>
        public virtual bool IsMultiCropOutput
        {
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                // Each step tolerates null. No job, no source, or cropping that is not
                // shapefile-based all give false.
                global::GeoEngineCLR.MDataSource source = (m_encodeJob != null) ? m_encodeJob.DataSource : null;
                global::GeoEngineCLR.MShapefileCroppingParams shapes = (source != null) ? source.Cropping as global::GeoEngineCLR.MShapefileCroppingParams : null;
                return shapes != null && shapes.Mode == global::GeoEngineCLR.MShapefileCroppingParams.CropMode.separate_file;
            }
        }
        /// <summary>
        /// Bytes the encoder holds while encoding: an MG2 encode keeps the whole image, the other
        /// encoders one strip of rows. 0 when the input image cannot be read.
        /// </summary>
        public virtual unsafe ulong GetEncodeMemoryUsage(global::GeoEngineCLR.MEncodeJob job)
        {
            // The image size is read before the null check. The per-row size uses integer division
            // before scaling, so 1000 bytes over 3 rows counts 333 bytes per row. An image shorter
            // than the strip height counts in full.
            ImageDims* dims = global::Module1.GetImageProps(job);
            long lImageSize = global::Module1.GetColorSpaceAdjustedImageSize(dims);
            if (dims == null || dims->height <= 0)
                return 0;
            // The format test reads this instance's own job, while the sizes come from the job
            // argument.
            if (getOutputFormat() == global::TelveLix.EncodeProps.OutputFormatENUM.OutputFormat_MG2)
                return (ulong)lImageSize;
            return (ulong)(lImageSize / dims->height * System.Math.Min(dims->height, global::Module1.DefaultJ2KStripHeight));
        }
        /// <summary>
        /// The expected output size: the target size when one is set, otherwise the image size
        /// divided by the compression ratio (lossless counts as ratio 1). 0 when unknown.
        /// </summary>
        public virtual unsafe ulong GetOutputFilesize(global::GeoEngineCLR.MEncodeJob job)
        {
            global::GeoEngineCLR.MEncodeProps props = (job != null) ? job.DataSink as global::GeoEngineCLR.MEncodeProps : null;
            long lImageSize = global::Module1.GetColorSpaceAdjustedImageSize(global::Module1.GetImageProps(job));
            if (props == null || lImageSize <= 0)
                return 0;
            global::GeoEngineCLR.MCompressionRatioParams ratio = props.CompressionRatio;
            // The target size is used only when that method is chosen and the size is positive. A
            // zero target falls through to the ratio calculation.
            if (ratio.Method == global::GeoEngineCLR.MCompressionRatioParams.MethodType.MTargetFilesize && ratio.TargetFilesize > 0)
                return (ulong)ratio.TargetFilesize;
            // Lossless, or a ratio below 1, counts as ratio 1. For example, 100000000 bytes at
            // ratio 20 gives 5000000, and the cast truncates any fraction of the float result.
            float fRatio = (ratio.Method == global::GeoEngineCLR.MCompressionRatioParams.MethodType.MLossless || ratio.CompressionRatio < 1f) ? 1f : ratio.CompressionRatio;
            return (ulong)(lImageSize / fRatio);
        }
        /// <summary>
        /// Copies these settings into target. The target gets usethismjob as its job, or a copy
        /// of this job when none is given.
        /// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool CopyTo(ref EncodeSettings target, global::GeoEngineCLR.MEncodeJob usethismjob)
        {
            // Copies nothing when there is no target or when this instance has no job.
            if (target == null || m_encodeJob == null)
                return false;
            // Assigning through EncodeJob links the job back to the target.
            target.EncodeJob = (usethismjob != null) ? usethismjob : m_encodeJob.copy();
            target.stOutputDirectory = stOutputDirectory;
            target.bImagePropsInitialized = bImagePropsInitialized;
            target.bShowQueryImageFailure = bShowQueryImageFailure;
            target.iEncodeCharge = iEncodeCharge;
            target.iFileSize = iFileSize;
            target.eiColorSpace = eiColorSpace;
            target.bHasInternalColorTransform = bHasInternalColorTransform;
            target.bOperationRequiresEncode = bOperationRequiresEncode;
            target.bIsComposite = bIsComposite;
            target.iSourceLevels = iSourceLevels;
            target.iMaxLevels = iMaxLevels;
            target.iMaxBitsOfPrecision = iMaxBitsOfPrecision;
            // The job id is copied, so source and copy compare equal to the same log entry.
            // IsSelected and the thread count are not copied.
            target._iJobID = _iJobID;
            target._GeoUnits = _GeoUnits;
            target.m_useRGBVertices = m_useRGBVertices;
            target.m_useCustomGradient = m_useCustomGradient;
            target.m_customGradientMin = m_customGradientMin;
            target.m_customGradientMax = m_customGradientMax;
            target.m_zScale = m_zScale;
            target.m_pointSize = m_pointSize;
            target.m_threshold = m_threshold;
            target.m_maxNumPointsToRead = m_maxNumPointsToRead;
            target.m_thresholdOperator = m_thresholdOperator;
            target.m_alphaChannel = m_alphaChannel;
            target.m_thresholdChannel = m_thresholdChannel;
            // The target keeps its own display and crop objects, and Assign receives each of them
            // with this instance's matching object as the source.
            DisplayProps.Assign(target.m_sourceDisplayProps, m_sourceDisplayProps);
            DisplayProps.Assign(target.m_defaultDisplayProps, m_defaultDisplayProps);
            DisplayProps.Assign(target.m_defPreviewDisplayProps, m_defPreviewDisplayProps);
            DisplayProps.Assign(target.m_previewDisplayProps, m_previewDisplayProps);
            target.eiPreviewColorSpace = eiPreviewColorSpace;
            CropDisplayProps.Assign(target.pCropColors, pCropColors);
            CropDisplayProps.Assign(target.pAOIColors, pAOIColors);
            CropDisplayProps.Assign(target.pColorBalanceColors, pColorBalanceColors);
            target.eiHistogramMatchMethod = eiHistogramMatchMethod;
            target.stHistogramMatchTile = stHistogramMatchTile;
            target.stHistogramMatchFile = stHistogramMatchFile;
            target.bHistogramMatchPerBand = bHistogramMatchPerBand;
            target.bVirginOutputColorSpace = bVirginOutputColorSpace;
            target.stJ2KProfileName = stJ2KProfileName;
            target.stJ2KProfileFile = stJ2KProfileFile;
            target.bJ2KPureProfile = bJ2KPureProfile;
            target.eiNITFFormat = eiNITFFormat;
            // The credential strings are copied into the target's own credentials object, so the
            // two instances do not share one object.
            target.pExpressServerCredentials.stUser = pExpressServerCredentials.stUser;
            target.pExpressServerCredentials.stPassword = pExpressServerCredentials.stPassword;
            target.iExpressServerSRID = iExpressServerSRID;
            target.iExpressServerUploadLimit = iExpressServerUploadLimit;
            return true;
        }
        /// <summary>
        /// Managed cleanup runs only when disposing is true, which is what the public Dispose
        /// passes.
        /// </summary>
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                ReleaseResources();
            }
        }
        public void Dispose()
        {
            Dispose(true);
            // Tells the runtime not to finalize this object after it has been disposed explicitly.
            System.GC.SuppressFinalize(this);
        }
    }
}
