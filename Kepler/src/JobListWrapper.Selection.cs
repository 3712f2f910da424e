/*
 * Gathers what a set of selected encode jobs have in common into a SelectionProperties and a
 * shared EncodeSettings, and writes edits back to the jobs. SetupSelectionState puts a copy of the
 * first job into settings. It then walks every job, raising a flag for each kind of format,
 * source, colour space and data type it meets, and pushing per-job values into MultiStateSet
 * collections that GetMultiState reduces to same, varying or no value. SaveSelectionState is the
 * counterpart: it copies back only the settings whose dirty flag selection holds, reading encode
 * values from the job copy that settings holds. Setup must therefore run before save on the same
 * settings object, since save reads settings.EncodeJob and setup is what replaces it.
 */
using System;
using System.Collections.Generic;
using GeoEngineCLR;

namespace Kepler
{
    public partial class JobListWrapper
    {
        /// <summary>
        /// Describes the jobs in selection and gives settings the first job's values: settings
        /// take a copy of that job, so the values edited there reach the jobs only through
        /// SaveSelectionState.
        /// </summary>
        public static StatusENUM SetupSelectionState(List<MEncodeJob> jobs, EncodeSettings settings, SelectionProperties selection)
        {
            // Any null argument returns GX_ERROR before selection is reset, so selection keeps
            // whatever it held from an earlier call.
            if (jobs == null || settings == null || selection == null)
                return StatusENUM.GX_ERROR;

            // Every flag starts cleared, because the loop below only ever sets flags to true; each
            // one means "at least one job has this".
            selection.Reset();
            selection.iSelectedJobs = jobs.Count;
            // An empty selection still succeeds, with only the job count of zero written after the
            // reset; settings keeps its previous job and values.
            if (jobs.Count == 0)
                return StatusENUM.GX_OK;

            // When the first job's settings are not an EncodeSettings, first is null; settings
            // still gets the job copy below but keeps its own profile and display values.
            EncodeSettings first = jobs[0].EncodeSettings as EncodeSettings;
            MEncodeJob previous = settings.EncodeJob;
            // Settings gets a copy, so edits made through settings never touch jobs[0] directly;
            // they reach the jobs only through SaveEncodeValue and the dirty-field copies.
            settings.EncodeJob = jobs[0].copy();
            // The job settings held before is disposed only when it is not one of the selected
            // jobs, compared by reference, so a job still in the list is never disposed here.
            if (previous != null && !jobs.Exists(j => ReferenceEquals(j, previous)))
                previous.Dispose();
            if (first != null)
            {
                settings.stJ2KProfileName = first.stJ2KProfileName;
                settings.stJ2KProfileFile = first.stJ2KProfileFile;
                settings.bJ2KPureProfile = first.bJ2KPureProfile;
                settings.eiColorSpace = first.eiColorSpace;
                settings.iMaxBitsOfPrecision = first.iMaxBitsOfPrecision;
                settings.iMaxLevels = first.iMaxLevels;
                settings.iSourceLevels = first.iSourceLevels;
                settings.bIsComposite = first.bIsComposite;
                settings.iJobID = first.iJobID;
                settings.SetSourceDisplayProps(first.GetSourceDisplayProps());
                settings.SetPreviewDisplayProps(first.GetPreviewDisplayProps());
                settings.eiPreviewColorSpace = first.eiPreviewColorSpace;
            }

            // One set per compared property; a job that cannot supply a value pushes a missing
            // value instead, so GetMultiState can tell a gap from a differing value.
            MultiStateSet<OutputFormatENUM> formats = new MultiStateSet<OutputFormatENUM>();
            MultiStateSet<EncodeOperationENUM> operations = new MultiStateSet<EncodeOperationENUM>();
            MultiStateSet<ColorSpaceType> colorSpaces = new MultiStateSet<ColorSpaceType>();
            MultiStateSet<ushort> numBands = new MultiStateSet<ushort>();
            MultiStateSet<PixelDataTypeENUM> dataTypes = new MultiStateSet<PixelDataTypeENUM>();
            MultiStateSet<bool> hasAlpha = new MultiStateSet<bool>();
            MultiStateSet<string> profileNames = new MultiStateSet<string>();
            MultiStateSet<string> profileFiles = new MultiStateSet<string>();
            MultiStateSet<bool> pureProfiles = new MultiStateSet<bool>();
            // Counters for the "only" flags set after the loop; each is compared against
            // jobs.Count, so all jobs must qualify.
            int iComposites = 0;
            int iOptimizable = 0;
            // Starts true and is cleared by any job that is not floating point, including a job
            // with no image properties.
            bool bAllFloat = true;

            foreach (MEncodeJob job in jobs)
            {
                EncodeSettings jobSettings = job.EncodeSettings as EncodeSettings;
                if (jobSettings != null)
                {
                    // Before the queue exists no job is queued.
                    if (Globals.JOBQUEUE != null && Module1.IsJobQueued(jobSettings))
                        selection.bHasQueuedJobs = true;
                    // These three sets receive nothing from a job without EncodeSettings (no
                    // missing value either), so such a job does not make the profile state vary.
                    profileNames.PushValue(jobSettings.stJ2KProfileName);
                    profileFiles.PushValue(jobSettings.stJ2KProfileFile);
                    pureProfiles.PushValue(jobSettings.bJ2KPureProfile);
                }

                MEncodeProps props = job.DataSink as MEncodeProps;
                // Defaults used when the job has no encode props: OUTPUT_NOTSET matches no case in
                // the format switch, and ENCODE_OP_ENCODE sends a mosaic source to the
                // image-mosaic flag.
                OutputFormatENUM eiFormat = OutputFormatENUM.OUTPUT_NOTSET;
                EncodeOperationENUM eiOperation = EncodeOperationENUM.ENCODE_OP_ENCODE;
                if (props != null)
                {
                    eiFormat = props.OutputFormat;
                    eiOperation = props.EncodeOperation;
                    if (props.AOI != null)
                        selection.bHasAreaOfInterest = true;
                    // Format and operation are pushed only together with a real props object; the
                    // else branch keeps both sets aligned to one entry per job.
                    formats.PushValue(eiFormat);
                    operations.PushValue(eiOperation);
                }
                else
                {
                    formats.PushMissingValue();
                    operations.PushMissingValue();
                }
                // Both MG4 variants raise the same flag; formats not listed, such as
                // OUTPUT_NOTSET, raise none.
                switch (eiFormat)
                {
                    case OutputFormatENUM.OutputFormat_MG2: selection.bHasMG2Jobs = true; break;
                    case OutputFormatENUM.OutputFormat_MG3: selection.bHasMG3Jobs = true; break;
                    case OutputFormatENUM.OutputFormat_MG4R:
                    case OutputFormatENUM.OutputFormat_MG4L: selection.bHasMG4Jobs = true; break;
                    case OutputFormatENUM.JPEG2000: selection.bHasJP2Jobs = true; break;
                    case OutputFormatENUM.OutputFormat_GMLJP2: selection.bHasGMLJP2Jobs = true; break;
                    case OutputFormatENUM.OutputFormat_NITF: selection.bHasNITFJobs = true; break;
                    case OutputFormatENUM.OutputFormat_NITFJP2: selection.bHasNITFJP2Jobs = true; break;
                    case OutputFormatENUM.OutputFormat_GeoTIFF: selection.bHasGeoTIFFJobs = true; break;
                }

                MDataSource source = job.DataSource;
                // A mosaic source is classed by the encode operation into exactly one of four
                // kinds, and does not raise bHasImages.
                if (source is MMosaicRasterSource)
                {
                    if (eiOperation == EncodeOperationENUM.ENCODE_OP_COMPOSITE)
                        selection.bHasMrSIDMosaics = true;
                    else if (eiOperation == EncodeOperationENUM.Encode_UpdateBaseTile)
                        selection.bHasUpdateBaseTiles = true;
                    else if (eiOperation == EncodeOperationENUM.Encode_FlattenMosaic)
                        selection.bHasFlattenMosaics = true;
                    else
                        selection.bHasImageMosaics = true;
                    // Keeps the largest tile count seen; for example, mosaics of 4 and 9 tiles
                    // give 9.
                    selection.iMaxMosaicTiles = Math.Max(selection.iMaxMosaicTiles, source.NumChildren);
                    // Each mosaic tile is checked, so one DOQ tile anywhere in the selection
                    // raises bHasDOQs.
                    for (int i = 0; i < source.NumChildren; i++)
                    {
                        if (source.getChild(i).Format == MDataSource.FileFormat.DOQ)
                            selection.bHasDOQs = true;
                    }
                }
                else if (source != null)
                {
                    // Any non-null source that is not a mosaic counts as a plain image.
                    selection.bHasImages = true;
                    if (source.Format == MDataSource.FileFormat.DOQ)
                        selection.bHasDOQs = true;
                    MNITFRasterSource nitf = source as MNITFRasterSource;
                    // Only NITF inputs with more than one segment raise the flag; a one-segment
                    // NITF does not.
                    if (nitf != null && nitf.NumSegments > 1)
                        selection.bHasMultiSegmentNITFJobs = true;
                }
                // A MrSID composite image (a mosaic of MrSID images) as input.
                MMrSIDRasterSource mrsid = source as MMrSIDRasterSource;
                // This cast is made whatever branch ran above; the count feeds
                // bHasOnlyCompositeInput after the loop.
                if (mrsid != null && mrsid.IsComposite)
                {
                    selection.bHasCompositeInput = true;
                    iComposites++;
                }
                // Counted independently of the composite check, for bHasOnlyOptimizableJobs.
                if (mrsid != null && mrsid.IsOptimizable)
                    iOptimizable++;
                // Any job with a target coordinate system marks the selection as reprojecting.
                if (source != null && source.TargetCRS != null)
                    selection.bHasReprojection = true;

                MRasterSource raster = job.RasterSource;
                MImageProps image = raster == null ? null : raster.InputImageProps;
                // Without input image properties, the job pushes a missing value into the four
                // image sets, clears bAllFloat and skips the colour-balancing, colour-space, alpha
                // and data-type flags through continue.
                if (image == null)
                {
                    colorSpaces.PushMissingValue();
                    numBands.PushMissingValue();
                    dataTypes.PushMissingValue();
                    hasAlpha.PushMissingValue();
                    bAllFloat = false;
                    continue;
                }
                if (raster.ColorBalancing != null && raster.ColorBalancing.HasTransform())
                    selection.bHasColorBalancing = true;
                colorSpaces.PushValue(image.ColorSpace);
                numBands.PushValue(image.NumBands);
                dataTypes.PushValue(image.DataType);
                // Alpha is inferred from the band counts; for example, 4 bands with 3 non-alpha
                // bands gives true.
                hasAlpha.PushValue(image.NumBands > image.NumBandsWithoutAlpha);
                // Colour spaces other than these four raise no flag.
                switch (image.ColorSpace)
                {
                    case ColorSpaceType.COLORSPACE_GRAY: selection.bHasGrayscaleImages = true; break;
                    case ColorSpaceType.RGB: selection.bHasRGBImages = true; break;
                    case ColorSpaceType.COLORSPACE_CMYK: selection.bHasCMYKImages = true; break;
                    case ColorSpaceType.MULTISPECTRAL: selection.bHasMultibandImages = true; break;
                }
                // Each job with image properties raises exactly one of the two alpha flags, so a
                // mixed selection has both set.
                if (image.NumBands > image.NumBandsWithoutAlpha)
                    selection.bHasAlphaBandImages = true;
                else
                    selection.bHasNonAlphaBandImages = true;
                // Signed and unsigned integer types both clear bAllFloat; only F32 and F64 leave
                // it set.
                switch (image.DataType)
                {
                    case PixelDataTypeENUM.PIXEL_DATA_TYPE_S8:
                    case PixelDataTypeENUM.PIXEL_DATA_TYPE_S16:
                    case PixelDataTypeENUM.PIXEL_DATA_TYPE_S32:
                        selection.bHasSignedDataImages = true;
                        bAllFloat = false;
                        break;
                    case PixelDataTypeENUM.PIXEL_DATA_TYPE_F32:
                    case PixelDataTypeENUM.PIXEL_DATA_TYPE_F64:
                        selection.bHasFloatingPointImages = true;
                        break;
                    default:
                        bAllFloat = false;
                        break;
                }
            }

            // With three jobs of which two have composite input, 2 != 3 gives false.
            selection.bHasOnlyCompositeInput = (iComposites == jobs.Count);
            selection.bHasOnlyOptimizableJobs = (iOptimizable == jobs.Count);
            selection.bAllInputsAreFloatingPoint = bAllFloat;
            // Both of these take the set's single-value result directly, so a job that pushed a
            // missing value affects them however MultiStateSet treats missing values.
            selection.bAllInputsHaveSameNumberOfBands = numBands.SingleValue;
            // Colour balancing compares the bands of the outputs, which needs one colour space of
            // them all.
            selection.bOutputColorSpacesAreBalanceCompatible = colorSpaces.SingleValue;

            // Each set reduces to no value, same or varying through GetMultiState.
            selection.eiMSOutputFormat = GetMultiState(formats);
            selection.eiMSEncodeOp = GetMultiState(operations);
            selection.eiMSColorSpace = GetMultiState(colorSpaces);
            selection.eiMSNumberOfBands = GetMultiState(numBands);
            selection.eiMSDataType = GetMultiState(dataTypes);
            selection.eiMSHasAlpha = GetMultiState(hasAlpha);
            selection.eiMSJ2KProfileName = GetMultiState(profileNames);
            selection.eiMSJ2KProfileFile = GetMultiState(profileFiles);
            selection.eiMSJ2KPureProfile = GetMultiState(pureProfiles);

            // Encode-value states are read from each job's own encode props, not from the copy in
            // settings.
            selection.eiMSWeight = GetEncodeValueState(jobs, "Weight");
            selection.eiMSKWeight = GetEncodeValueState(jobs, "KWeight");
            selection.eiMSGamma = GetEncodeValueState(jobs, "Gamma");
            selection.eiMSSharpness = GetEncodeValueState(jobs, "Sharpness");
            selection.eiMSMG2BlockSize = GetEncodeValueState(jobs, "MG2BlockSize");
            selection.eiMSMG2DefBlockSize = GetEncodeValueState(jobs, "MG2DefBlockSize");
            selection.eiMSDither = GetEncodeValueState(jobs, "Dither");
            selection.eiMSStatistics = GetEncodeValueState(jobs, "Statistics");
            selection.eiMSMG3BlockSize = GetEncodeValueState(jobs, "MG3BlockSize");
            selection.eiMSStripHeight = GetEncodeValueState(jobs, "StripHeight");
            selection.eiMSPipeFilter = GetEncodeValueState(jobs, "PipeFilter");
            selection.eiMSOptimizable = GetEncodeValueState(jobs, "Optimizable");
            selection.eiMSDynamicRange = GetEncodeValueState(jobs, "DynamicRange");
            selection.eiMSTestEncode = GetEncodeValueState(jobs, "TestEncode");
            selection.eiMSApplyColorTransform = GetEncodeValueState(jobs, "ApplyColorTransform");
            selection.eiMSRemoveNumLevels = GetEncodeValueState(jobs, "RemoveNumLevels");
            selection.eiMSZoomLevelFormat = GetEncodeValueState(jobs, "ZoomLevelFormat");
            selection.eiMSNumLevels = GetEncodeValueState(jobs, "NumLevels");
            selection.eiMSThumbnailSize = GetEncodeValueState(jobs, "ThumbnailSize");
            selection.eiMSFlattenMosaic = GetEncodeValueState(jobs, "FlattenMosaic");
            selection.eiMSGenerateBoundsShapefile = GetEncodeValueState(jobs, "GenerateBoundsShapefile");
            selection.eiMSWatermarkFile = GetEncodeValueState(jobs, "WatermarkFile");
            selection.eiMSFlatNITF = GetEncodeValueState(jobs, "FlatNITF");
            selection.eiMSHasPassword = GetEncodeValueState(jobs, "HasPassword");
            selection.eiMSPassword = GetEncodeValueState(jobs, "Password");
            selection.eiMSJ2KStripHeight = GetEncodeValueState(jobs, "J2KStripHeight");
            selection.eiMSBitsOfPrecision = GetEncodeValueState(jobs, "BitsOfPrecision");
            selection.eiMSJ2KQualityLayers = GetEncodeValueState(jobs, "J2KQualityLayers");
            selection.eiMSJ2KUseTileSize = GetEncodeValueState(jobs, "J2KUseTileSize");
            // Tile width and height are compared as one pair, so the state is the same only when
            // both match.
            selection.eiMSJ2KTileSize = GetEncodeValueState(jobs, "J2KTileWidth", "J2KTileHeight");
            selection.eiMSJ2KUseFlushPeriod = GetEncodeValueState(jobs, "J2KUseFlushPeriod");
            selection.eiMSJ2KFlushPeriod = GetEncodeValueState(jobs, "J2KFlushPeriod");
            selection.eiMSJ2KProgressionOrder = GetEncodeValueState(jobs, "J2KProgressionOrder");
            // Codeblock width and height are likewise compared as one pair.
            selection.eiMSJ2KCodeblockSize = GetEncodeValueState(jobs, "J2KCodeblockWidth", "J2KCodeblockHeight");
            selection.eiMSJ2KTilePartsR = GetEncodeValueState(jobs, "J2KTilePartsR");
            selection.eiMSJ2KTilePartsL = GetEncodeValueState(jobs, "J2KTilePartsL");
            selection.eiMSJ2KTilePartsC = GetEncodeValueState(jobs, "J2KTilePartsC");
            selection.eiMSJ2KPacketLengthMarkers = GetEncodeValueState(jobs, "J2KPacketLengthMarkers");
            selection.eiMSJ2K97Wavelet = GetEncodeValueState(jobs, "J2K97Wavelet");
            selection.eiMSJ2KUseTileLengthMarkers = GetEncodeValueState(jobs, "J2KUseTileLengthMarkers");
            selection.eiMSJ2KTileLengthMarkers = GetEncodeValueState(jobs, "J2KTileLengthMarkers");
            selection.eiMSJ2KUsePrecincts = GetEncodeValueState(jobs, "J2KUsePrecincts");
            selection.eiMSJ2KPrecincts = GetEncodeValueState(jobs, "J2KPrecincts");
            selection.eiMSJ2KMetadataGML = GetEncodeValueState(jobs, "J2KMetadataGML");
            selection.eiMSJ2KGMLDataFile = GetEncodeValueState(jobs, "J2KGMLDataFile");
            return StatusENUM.GX_OK;
        }

        /// <summary>
        /// Writes into every job the values of settings that selection marks changed; values not
        /// marked keep each job's own value.
        /// </summary>
        public static StatusENUM SaveSelectionState(List<MEncodeJob> jobs, EncodeSettings settings, SelectionProperties selection)
        {
            // As in setup, null arguments fail before any job is touched.
            if (jobs == null || settings == null || selection == null)
                return StatusENUM.GX_ERROR;

            // Display and profile fields are copied per job first; the encode values follow in
            // separate passes below.
            foreach (MEncodeJob job in jobs)
            {
                // A name belongs to one job: it is written only when one job is edited.
                if (selection.bDisplayNameDirty && jobs.Count == 1)
                    job.JobName = settings.EncodeJob.JobName;
                // A job whose settings are not an EncodeSettings skips these fields, but it still
                // gets the dirty encode values below, which go through its encode props.
                EncodeSettings jobSettings = job.EncodeSettings as EncodeSettings;
                if (jobSettings == null)
                    continue;
                // A field whose flag is not dirty keeps each job's own value, even where the jobs
                // differ.
                if (selection.bJ2KProfileNameDirty)
                    jobSettings.stJ2KProfileName = settings.stJ2KProfileName;
                if (selection.bJ2KProfileFileDirty)
                    jobSettings.stJ2KProfileFile = settings.stJ2KProfileFile;
                if (selection.bJ2KPureProfileDirty)
                    jobSettings.bJ2KPureProfile = settings.bJ2KPureProfile;
                if (selection.bSourceDisplayPropsDirty)
                    jobSettings.SetSourceDisplayProps(settings.GetSourceDisplayProps());
                if (selection.bPreviewDisplayPropsDirty)
                    jobSettings.SetPreviewDisplayProps(settings.GetPreviewDisplayProps());
                if (selection.bPreviewColorSpaceDirty)
                    jobSettings.eiPreviewColorSpace = settings.eiPreviewColorSpace;
            }

            // Each call returns at once when its flag is clear; a dirty flag copies the named
            // values from settings.EncodeJob into every job.
            SaveEncodeValue(jobs, settings, selection.bWeightDirty, "Weight");
            SaveEncodeValue(jobs, settings, selection.bKWeightDirty, "KWeight");
            SaveEncodeValue(jobs, settings, selection.bGammaDirty, "Gamma");
            SaveEncodeValue(jobs, settings, selection.bSharpnessDirty, "Sharpness");
            SaveEncodeValue(jobs, settings, selection.bMG2BlockSizeDirty, "MG2BlockSize");
            SaveEncodeValue(jobs, settings, selection.bMG2DefBlockSizeDirty, "MG2DefBlockSize");
            SaveEncodeValue(jobs, settings, selection.bDitherDirty, "Dither");
            SaveEncodeValue(jobs, settings, selection.bStatisticsDirty, "Statistics");
            SaveEncodeValue(jobs, settings, selection.bMG3BlockSizeDirty, "MG3BlockSize");
            SaveEncodeValue(jobs, settings, selection.bStripHeightDirty, "StripHeight");
            SaveEncodeValue(jobs, settings, selection.bPipeFilterDirty, "PipeFilter");
            SaveEncodeValue(jobs, settings, selection.bOptimizableDirty, "Optimizable");
            SaveEncodeValue(jobs, settings, selection.bDynamicRangeDirty, "DynamicRange");
            SaveEncodeValue(jobs, settings, selection.bTestEncodeDirty, "TestEncode");
            SaveEncodeValue(jobs, settings, selection.bMG4ApplyColorTransformDirty, "ApplyColorTransform");
            SaveEncodeValue(jobs, settings, selection.bRemoveNumLevelsDirty, "RemoveNumLevels");
            SaveEncodeValue(jobs, settings, selection.bZoomLevelFormatDirty, "ZoomLevelFormat");
            SaveEncodeValue(jobs, settings, selection.bNumLevelsDirty, "NumLevels");
            SaveEncodeValue(jobs, settings, selection.bThumbnailSizeDirty, "ThumbnailSize");
            SaveEncodeValue(jobs, settings, selection.bFlattenMosaicDirty, "FlattenMosaic");
            SaveEncodeValue(jobs, settings, selection.bGenerateBoundsShapefileDirty, "GenerateBoundsShapefile");
            SaveEncodeValue(jobs, settings, selection.bWatermarkDirty, "Watermark");
            SaveEncodeValue(jobs, settings, selection.bWatermarkFileDirty, "WatermarkFile");
            SaveEncodeValue(jobs, settings, selection.bFlatNITFDirty, "FlatNITF");
            SaveEncodeValue(jobs, settings, selection.bHasPasswordDirty, "HasPassword");
            SaveEncodeValue(jobs, settings, selection.bPasswordDirty, "Password");
            SaveEncodeValue(jobs, settings, selection.bEncodeRatioPerBandDirty, "EncodeRatioPerBand");
            // The four quantization values share one dirty flag and are written together.
            SaveEncodeValue(jobs, settings, selection.bQuantizationDirty, "QuantizationScale", "QuantizationNoData", "QuantizationMin", "QuantizationMax");
            SaveEncodeValue(jobs, settings, selection.bJ2KStripHeightDirty, "J2KStripHeight");
            SaveEncodeValue(jobs, settings, selection.bBitsOfPrecisionDirty, "BitsOfPrecision");
            SaveEncodeValue(jobs, settings, selection.bJ2KQualityLayersDirty, "J2KQualityLayers");
            SaveEncodeValue(jobs, settings, selection.bJ2KUseTileSizeDirty, "J2KUseTileSize");
            // Width and height are written as a pair, matching how setup compares them.
            SaveEncodeValue(jobs, settings, selection.bJ2KTileSizeDirty, "J2KTileWidth", "J2KTileHeight");
            SaveEncodeValue(jobs, settings, selection.bJ2KUseFlushPeriodDirty, "J2KUseFlushPeriod");
            SaveEncodeValue(jobs, settings, selection.bJ2KFlushPeriodDirty, "J2KFlushPeriod");
            SaveEncodeValue(jobs, settings, selection.bJ2KProgressionOrderDirty, "J2KProgressionOrder");
            // Codeblock width and height are written together under one flag.
            SaveEncodeValue(jobs, settings, selection.bJ2KCodeblockSizeDirty, "J2KCodeblockWidth", "J2KCodeblockHeight");
            SaveEncodeValue(jobs, settings, selection.bJ2KTilePartsRDirty, "J2KTilePartsR");
            SaveEncodeValue(jobs, settings, selection.bJ2KTilePartsLDirty, "J2KTilePartsL");
            SaveEncodeValue(jobs, settings, selection.bJ2KTilePartsCDirty, "J2KTilePartsC");
            SaveEncodeValue(jobs, settings, selection.bJ2KPacketLengthMarkersDirty, "J2KPacketLengthMarkers");
            SaveEncodeValue(jobs, settings, selection.bJ2K97WaveletDirty, "J2K97Wavelet");
            SaveEncodeValue(jobs, settings, selection.bJ2KUseTileLengthMarkersDirty, "J2KUseTileLengthMarkers");
            SaveEncodeValue(jobs, settings, selection.bJ2KTileLengthMarkersDirty, "J2KTileLengthMarkers");
            SaveEncodeValue(jobs, settings, selection.bJ2KUsePrecinctsDirty, "J2KUsePrecincts");
            SaveEncodeValue(jobs, settings, selection.bJ2KPrecinctsDirty, "J2KPrecincts");
            SaveEncodeValue(jobs, settings, selection.bJ2KMetadataGMLDirty, "J2KMetadataGML");
            SaveEncodeValue(jobs, settings, selection.bJ2KGMLDataFileDirty, "J2KGMLDataFile");
            // Returns GX_OK even when no flag was dirty and nothing changed.
            return StatusENUM.GX_OK;
        }

        /// <summary>
        /// An encode setting of the job's output settings, by name; dflt when the job never got
        /// one.
        /// </summary>
        internal static unsafe T GetEncodeValue<T>(MEncodeJob job, string name, T dflt)
        {
            // Reads from the job's encode props; dflt is returned when the job never got that
            // value.
            return Module1.GetEncodeValue(Module1.GetEncodeProps(job), name, dflt);
        }

        internal static unsafe void SetEncodeValue(MEncodeJob job, string name, object value)
        {
            // Writes the value into the job's encode props under the given name.
            Module1.SetEncodeValue(Module1.GetEncodeProps(job), name, value);
        }

        /// <summary>
        /// No valid values gives MULTI_NOVALUE; otherwise one shared value gives MST_SAME and any
        /// difference gives MULTI_VARY.
        /// </summary>
        private static MultiStateENUM GetMultiState<T>(MultiStateSet<T> set)
        {
            if (!set.ValidValues)
                return MultiStateENUM.MULTI_NOVALUE;
            return set.SingleValue ? MultiStateENUM.MST_SAME : MultiStateENUM.MULTI_VARY;
        }

        /// <summary>
        /// Whether the jobs share the named encode settings; a job without output settings has
        /// none of them.
        /// </summary>
        private static unsafe MultiStateENUM GetEncodeValueState(List<MEncodeJob> jobs, params string[] names)
        {
            // One entry is pushed per job, either its values or a missing value.
            MultiStateSet<object> set = new MultiStateSet<object>();
            foreach (MEncodeJob job in jobs)
            {
                TelveLix.EncodeProps* props = Module1.GetEncodeProps(job);
                // A job without encode props counts as missing rather than as a null value.
                if (props == null)
                {
                    set.PushMissingValue();
                    continue;
                }
                object[] values = new object[names.Length];
                // A setting the job never got is read as null, with no default.
                for (int i = 0; i < names.Length; i++)
                    values[i] = Module1.GetEncodeValue<object>(props, names[i], null);
                // One setting is compared by itself (an array one element by element).
                set.PushValue(names.Length == 1 ? values[0] : values);
            }
            // The same reduction as for the property sets.
            return GetMultiState(set);
        }

        private static unsafe void SaveEncodeValue(List<MEncodeJob> jobs, EncodeSettings settings, bool bDirty, params string[] names)
        {
            // A clean flag leaves every job unchanged.
            if (!bDirty)
                return;
            // The source is the job copy that SetupSelectionState placed in settings, read once
            // for all jobs.
            TelveLix.EncodeProps* source = Module1.GetEncodeProps(settings.EncodeJob);
            foreach (MEncodeJob job in jobs)
            {
                // Each name is read from the copy with a null default, and that value, null
                // included, is passed to every job.
                foreach (string name in names)
                    Module1.SetEncodeValue(Module1.GetEncodeProps(job), name, Module1.GetEncodeValue<object>(source, name, null));
            }
        }
    }
}
