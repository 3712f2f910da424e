/*
 * Holds aggregated settings state as public fields: one MultiStateENUM per property, per-property
 * dirty flags, flags describing which job and image kinds are present, a few counts, and a nested
 * user-metadata object. The constructor calls Reset. Reset sets every multi-state field to
 * MS_DIRTY, clears the content flags and counts, resets the nested metadata, and ends by calling
 * ResetDirty. ResetDirty clears the dirty flags, and IsDirty ORs exactly those flags with the
 * metadata's own dirty state, so a flag takes part in change tracking only if it appears in both
 * methods. The remaining methods derive yes/no answers from the job-kind flags, such as whether
 * any encode job is present or whether only one kind is.
 */
using System.Runtime.InteropServices;

namespace Kepler
{
    /// <summary>
    /// All state lives in public fields that callers read and write directly. The methods only
    /// reset fields or derive booleans from them, and none of them validates values or locks around
    /// access.
    /// </summary>
    public class SelectionProperties
    {
        /// <summary>
        /// Every new instance starts in the state Reset produces. The userMetadata field
        /// initializer runs before this constructor body, so Reset can already call into that
        /// object.
        /// </summary>
        public SelectionProperties()
        {
            Reset();
        }

        /// <summary>
        /// Returns the whole object to its initial state: the job count and mosaic tile count
        /// become 0, every eiMS field becomes MS_DIRTY, every content flag becomes false, and the
        /// nested metadata is reset. It finishes with ResetDirty, so afterwards IsDirty depends
        /// only on what userMetadata.IsDirty reports.
        /// </summary>
        public void Reset()
        {
            iSelectedJobs = 0;
            // Any eiMS field added to the declarations must also be added here, or it keeps its
            // previous value across Reset.
            eiMSFileSize = MultiStateENUM.MS_DIRTY;
            eiMSFileType = MultiStateENUM.MS_DIRTY;
            eiMSImageSize = MultiStateENUM.MS_DIRTY;
            eiMSImageWidth = MultiStateENUM.MS_DIRTY;
            eiMSImageHeight = MultiStateENUM.MS_DIRTY;
            eiMSColorSpace = MultiStateENUM.MS_DIRTY;
            eiMSNumberOfBands = MultiStateENUM.MS_DIRTY;
            eiMSHasAlpha = MultiStateENUM.MS_DIRTY;
            eiMSDataType = MultiStateENUM.MS_DIRTY;

            eiMSJ2KProfileName = MultiStateENUM.MS_DIRTY;
            eiMSJ2KProfileFile = MultiStateENUM.MS_DIRTY;
            eiMSJ2KPureProfile = MultiStateENUM.MS_DIRTY;
            eiMSEncodeOp = MultiStateENUM.MS_DIRTY;
            eiMSEncodeRatioFormat = MultiStateENUM.MS_DIRTY;
            eiMSZoomLevelFormat = MultiStateENUM.MS_DIRTY;
            eiMSOutputFormat = MultiStateENUM.MS_DIRTY;
            eiMSFlattenMosaic = MultiStateENUM.MS_DIRTY;
            eiMSDespecklingFormat = MultiStateENUM.MS_DIRTY;
            eiMSDynamicRange = MultiStateENUM.MS_DIRTY;

            eiMSNumLevels = MultiStateENUM.MS_DIRTY;
            eiMSThumbnailSize = MultiStateENUM.MS_DIRTY;
            eiMSMG2BlockSize = MultiStateENUM.MS_DIRTY;
            eiMSMG2DefBlockSize = MultiStateENUM.MS_DIRTY;
            eiMSEncodeRatio = MultiStateENUM.MS_DIRTY;
            eiMSWeight = MultiStateENUM.MS_DIRTY;
            eiMSGamma = MultiStateENUM.MS_DIRTY;
            eiMSDither = MultiStateENUM.MS_DIRTY;
            eiMSStatistics = MultiStateENUM.MS_DIRTY;
            eiMSHasPassword = MultiStateENUM.MS_DIRTY;
            eiMSPassword = MultiStateENUM.MS_DIRTY;
            eiMSTargetSize = MultiStateENUM.MS_DIRTY;
            eiMSStripHeight = MultiStateENUM.MS_DIRTY;
            eiMSOptimizable = MultiStateENUM.MS_DIRTY;
            eiMSSharpness = MultiStateENUM.MS_DIRTY;
            eiMSKWeight = MultiStateENUM.MS_DIRTY;
            eiMSPipeFilter = MultiStateENUM.MS_DIRTY;
            eiMSMG3BlockSize = MultiStateENUM.MS_DIRTY;
            eiMSTestEncode = MultiStateENUM.MS_DIRTY;
            eiMSApplyColorTransform = MultiStateENUM.MS_DIRTY;
            eiMSRemoveNumLevels = MultiStateENUM.MS_DIRTY;
            eiMSJ2KStripHeight = MultiStateENUM.MS_DIRTY;
            eiMSBitsOfPrecision = MultiStateENUM.MS_DIRTY;

            //new in 5.0

            eiMSJ2KQualityLayers = MultiStateENUM.MS_DIRTY;
            eiMSJ2KTileSize = MultiStateENUM.MS_DIRTY;
            eiMSJ2KUseTileSize = MultiStateENUM.MS_DIRTY;
            eiMSJ2KFlushPeriod = MultiStateENUM.MS_DIRTY;
            eiMSJ2KUseFlushPeriod = MultiStateENUM.MS_DIRTY;
            eiMSJ2KPrecincts = MultiStateENUM.MS_DIRTY;
            eiMSJ2KUsePrecincts = MultiStateENUM.MS_DIRTY;            
            eiMSJ2KMetadataGML = MultiStateENUM.MS_DIRTY;
            eiMSJ2KGMLDataFile = MultiStateENUM.MS_DIRTY;
            eiMSWatermarkFile = MultiStateENUM.MS_DIRTY;
            eiMSJ2KProgressionOrder = MultiStateENUM.MS_DIRTY;
            eiMSJ2KCodeblockSize = MultiStateENUM.MS_DIRTY;
            eiMSJ2KTilePartsR = MultiStateENUM.MS_DIRTY;
            eiMSJ2KTilePartsL = MultiStateENUM.MS_DIRTY;
            eiMSJ2KTilePartsC = MultiStateENUM.MS_DIRTY;
            eiMSJ2KPacketLengthMarkers = MultiStateENUM.MS_DIRTY;
            eiMSJ2K97Wavelet = MultiStateENUM.MS_DIRTY;
            eiMSJ2KUseTileLengthMarkers = MultiStateENUM.MS_DIRTY;
            eiMSJ2KTileLengthMarkers = MultiStateENUM.MS_DIRTY;
            eiMSFlatNITF = MultiStateENUM.MS_DIRTY;

            // Bounds Shapefile (5.1)
            eiMSGenerateBoundsShapefile = MultiStateENUM.MS_DIRTY;
            eiMSBitsPerSample = MultiStateENUM.MS_DIRTY;

            // Content flags start false. HasEncodeJobs, HasDecodeJobs and the HasOnly methods read
            // only the eight job-kind flags among them.
            bHasImages = false;
            bHasImageMosaics = false;
            bHasMrSIDMosaics = false;
            bHasUpdateBaseTiles = false;
            bHasFlattenMosaics = false;
            bHasMG2Jobs = false;
            bHasMG3Jobs = false;
            bHasMG4Jobs = false;
            bHasJP2Jobs = false;
            bHasGMLJP2Jobs = false;
            bHasNITFJobs = false;
            bHasNITFJP2Jobs = false;
            bHasGeoTIFFJobs = false;
            bHasLosslessJobs = false;
            bHasDOQs = false;
            bHasAreaOfInterest = false;
            bHasCompositeInput = false;
            bHasOnlyCompositeInput = false;
            bHasReprojection = false;
            bHasColorBalancing = false;
            bHasAlphaBandImages = false;
            bHasNonAlphaBandImages = false;
            bHasOnlyOptimizableJobs = false;
            bHasQueuedJobs = false;
            bHasGrayscaleImages = false;
            bHasRGBImages = false;
            bHasCMYKImages = false;
            bHasMultibandImages = false;
            bHasSignedDataImages = false;
            bHasFloatingPointImages = false;

            bAllInputsAreFloatingPoint = false;
            // Zero here means no mosaic tiles have been counted yet.
            iMaxMosaicTiles = 0;
            bHasMultiSegmentNITFJobs = false;

            // The nested metadata object is readonly, so it is reset in place rather than
            // replaced. Its multi-state goes to MS_DIRTY first, and then its dirty state is
            // cleared.
            this.userMetadata.SetMultiState(MultiStateENUM.MS_DIRTY);
            this.userMetadata.ResetDirty();
            bHasUserMetadata = false;
            bAllInputsHaveSameNumberOfBands = false;
            bOutputColorSpacesAreBalanceCompatible = false;

            // Clearing the dirty flags last means a freshly reset object is not reported as
            // changed by its own flags. ResetDirty also calls userMetadata.ResetDirty, repeating
            // the call made just above.
            ResetDirty();
        }

        /// <summary>
        /// Clears the dirty flags and the metadata's dirty state. Unlike Reset, it leaves the eiMS
        /// values, content flags and counts as they are. bTargetFileSizeDirty and the group from
        /// bCompanyNameDirty to bGeographicLocationDirty are not cleared here.
        /// </summary>
        public void ResetDirty()
        {
            bDisplayNameDirty = false;
            bJ2KProfileNameDirty = false;
            bJ2KProfileFileDirty = false;
            bJ2KPureProfileDirty = false;
            bEncodeOpDirty = false;
            bOutputFileDirty = false;
            bEncodeRatioFormatDirty = false;
            bZoomLevelFormatDirty = false;
            bOutputFormatDirty = false;
            bExpressServerServerDirty = false;
            bExpressServerCatalogDirty = false;
            bExpressServerFolderDirty = false;
            bExpressServerReplaceDirty = false;
            bExpressServerCredentialsDirty = false;
            bFlattenMosaicDirty = false;
            bDespecklingFormatDirty = false;
            bDespecklingPointDensityDirty = false;
            bDespecklingThresholdDirty = false;
            bNoDataSourceDirty = false;
            bNumLevelsDirty = false;
            bThumbnailSizeDirty = false;
            bMG2BlockSizeDirty = false;
            bMG2DefBlockSizeDirty = false;
            bEncodeRatioDirty = false;
            bEncodeRatioPerBandDirty = false;
            bWeightDirty = false;
            bGammaDirty = false;
            bQuantizationDirty = false;
            bDitherDirty = false;
            bStatisticsDirty = false;
            bHasPasswordDirty = false;
            bPasswordDirty = false;
            bTargetSizeDirty = false;
            bStripHeightDirty = false;
            bOptimizableDirty = false;
            bSharpnessDirty = false;
            bKWeightDirty = false;
            bPipeFilterDirty = false;
            bMG3BlockSizeDirty = false;
            bTestEncodeDirty = false;
            bWatermarkDirty = false;
            bWatermarkFileDirty = false;
            bRemoveNumLevelsDirty = false;
            bJ2KStripHeightDirty = false;
            bBitsOfPrecisionDirty = false;

            //new in 5.0

            bJ2KQualityLayersDirty = false;
            bJ2KTileSizeDirty = false;
            bJ2KUseTileSizeDirty = false;
            bJ2KFlushPeriodDirty = false;
            bJ2KUseFlushPeriodDirty = false;
            bJ2KPrecinctsDirty = false;
            bJ2KUsePrecinctsDirty = false;
            bJ2KMetadataGMLDirty = false;
            bJ2KGMLDataFileDirty = false;
            bJ2KProgressionOrderDirty = false;
            bJ2KCodeblockSizeDirty = false;
            bJ2KTilePartsRDirty = false;
            bJ2KTilePartsLDirty = false;
            bJ2KTilePartsCDirty = false;
            bJ2KPacketLengthMarkersDirty = false;
            bJ2K97WaveletDirty = false;
            bJ2KUseTileLengthMarkersDirty = false;
            bJ2KTileLengthMarkersDirty = false;
            bFlatNITFDirty = false;

            // Bounds Shapefile (5.1)
            bGenerateBoundsShapefileDirty = false;
            bBitsPerSampleDirty = false;

            // Display, preview, color-balance and histogram flags are cleared together with the
            // encoding flags. IsPreviewDirty reads two of them.
            bSourceDisplayPropsDirty = false;
            bPreviewDisplayPropsDirty = false;
            bPreviewColorSpaceDirty = false;
            bCropColorsDirty = false;
            bAOIColorsDirty = false;
            bColorBalanceColorsDirty = false;
            bColorBalanceDirty = false;

            bHistogramMatchMethodDirty = false;
            bHistogramMatchTileDirty = false;
            bHistogramMatchFileDirty = false;
            bHistogramMatchPerBandDirty = false;
            bMG4ApplyColorTransformDirty = false;
            bDynamicRangeDirty = false;
            // The nested metadata keeps its own dirty state, which IsDirty also consults.
            this.userMetadata.ResetDirty();
        }

        /// <summary>
        /// MarshalAs U1 marshals the returned bool to unmanaged callers as a single byte. The same
        /// attribute appears on each bool-returning method below.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsDirty()
        {
            // Returns true when any flag that ResetDirty clears is set, or when userMetadata
            // reports itself dirty. The || chain stops at the first true operand, so
            // userMetadata.IsDirty is called only when every local flag is false.
            // bTargetFileSizeDirty and the bCompanyNameDirty to bGeographicLocationDirty group are
            // not read, so setting only those leaves the result false.
            bool retval = bDisplayNameDirty ||
                bJ2KProfileNameDirty ||
                bJ2KProfileFileDirty ||
                bJ2KPureProfileDirty ||
                bEncodeOpDirty ||
                bOutputFileDirty ||
                bEncodeRatioFormatDirty ||
                bZoomLevelFormatDirty ||
                bOutputFormatDirty ||
                bExpressServerServerDirty ||
                bExpressServerCatalogDirty ||
                bExpressServerFolderDirty ||
                bExpressServerReplaceDirty ||
                bExpressServerCredentialsDirty ||
                bFlattenMosaicDirty ||
                bDespecklingFormatDirty ||
                bDespecklingPointDensityDirty ||
                bDespecklingThresholdDirty ||
                bNoDataSourceDirty ||
                bNumLevelsDirty ||
                bThumbnailSizeDirty ||
                bMG2BlockSizeDirty ||
                bMG2DefBlockSizeDirty ||
                bEncodeRatioDirty ||
                bEncodeRatioPerBandDirty ||
                bWeightDirty ||
                bGammaDirty ||
                bQuantizationDirty ||
                bDitherDirty ||
                bStatisticsDirty ||
                bHasPasswordDirty ||
                bPasswordDirty ||
                bTargetSizeDirty ||
                bStripHeightDirty ||
                bOptimizableDirty ||
                bSharpnessDirty ||
                bKWeightDirty ||
                bPipeFilterDirty ||
                bMG3BlockSizeDirty ||
                bTestEncodeDirty ||
                bWatermarkDirty ||
                bWatermarkFileDirty ||
                bRemoveNumLevelsDirty ||
                bJ2KStripHeightDirty ||
                bBitsOfPrecisionDirty ||

                //new in 5.0
                bJ2KQualityLayersDirty ||
                bJ2KTileSizeDirty ||
                bJ2KUseTileSizeDirty ||
                bJ2KFlushPeriodDirty ||
                bJ2KUseFlushPeriodDirty ||
                bJ2KPrecinctsDirty ||
                bJ2KUsePrecinctsDirty ||
                bJ2KMetadataGMLDirty ||
                bJ2KGMLDataFileDirty ||
                bJ2KProgressionOrderDirty ||
                bJ2KCodeblockSizeDirty ||
                bJ2KTilePartsRDirty ||
                bJ2KTilePartsLDirty ||
                bJ2KTilePartsCDirty ||
                bJ2KPacketLengthMarkersDirty ||
                bJ2K97WaveletDirty ||
                bJ2KUseTileLengthMarkersDirty ||
                bJ2KTileLengthMarkersDirty ||
                bFlatNITFDirty ||

                // Bounds Shapefile (5.1)
                bGenerateBoundsShapefileDirty ||
                bBitsPerSampleDirty ||

                bSourceDisplayPropsDirty ||
                bPreviewDisplayPropsDirty ||
                bPreviewColorSpaceDirty ||
                bCropColorsDirty ||
                bAOIColorsDirty ||
                bColorBalanceColorsDirty ||
                bColorBalanceDirty ||
                bHistogramMatchMethodDirty ||
                bHistogramMatchTileDirty ||
                bHistogramMatchFileDirty ||
                bHistogramMatchPerBandDirty ||
                bMG4ApplyColorTransformDirty ||
                bDynamicRangeDirty || 
                bDespecklingThresholdDirty ||
                bDespecklingPointDensityDirty ||
                bDespecklingFormatDirty ||
                userMetadata.IsDirty();
            
            return retval;
        }

        /// <summary>
        /// Only the preview color space and source display flags count here.
        /// bPreviewDisplayPropsDirty is cleared with them but does not make this method return
        /// true.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsPreviewDirty()
        {
            bool retval = bPreviewColorSpaceDirty || bSourceDisplayPropsDirty;
            return retval;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool HasEncodeJobs()
        {
            // True when at least one of the seven encode-format flags is set. bHasGeoTIFFJobs is
            // not among them; HasDecodeJobs reads it instead. A selection of only GeoTIFF jobs
            // therefore gives false here and true there.
            bool retval = bHasMG2Jobs ||
                    bHasMG3Jobs ||
                    bHasMG4Jobs ||
                    bHasJP2Jobs ||
                    bHasGMLJP2Jobs ||
                    bHasNITFJobs ||
                    bHasNITFJP2Jobs;
            return retval;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool HasDecodeJobs()
        {
            // GeoTIFF is the only job kind these methods treat as decode.
            return bHasGeoTIFFJobs;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool HasOnlyNITFJobs()
        {
            // Needs at least one NITF or NITFJP2 job and none of the six other job kinds. Example:
            // bHasNITFJobs and bHasNITFJP2Jobs true with all others false gives true. Adding
            // bHasGeoTIFFJobs makes it false. With no job flag set at all, it returns false.
            bool retval = (bHasNITFJobs || bHasNITFJP2Jobs) &&
                          !(bHasMG2Jobs || bHasMG3Jobs || bHasMG4Jobs ||
                            bHasJP2Jobs || bHasGMLJP2Jobs || bHasGeoTIFFJobs);
            return retval;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool HasOnlyGMLJP2Jobs()
        {
            // True only when GMLJP2 jobs are present and none of the other seven job kinds is. An
            // empty selection gives false.
            bool retval = (bHasGMLJP2Jobs && 
                            !(bHasJP2Jobs || bHasNITFJobs || bHasNITFJP2Jobs ||
                              bHasMG2Jobs || bHasMG3Jobs || bHasMG4Jobs || bHasGeoTIFFJobs));
            return retval;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool HasOnlyDespeckleJobs()
        {
            // Accepts GMLJP2 jobs, MG3 jobs, or both, and returns false if any of the other six
            // kinds is present. Example: MG3 plus GMLJP2 gives true; MG3 plus MG4 gives false; no
            // job flags at all gives false.
            bool retval = (bHasGMLJP2Jobs || bHasMG3Jobs) &&
                          !(bHasJP2Jobs || bHasNITFJobs || bHasNITFJP2Jobs ||
                            bHasMG2Jobs || bHasMG4Jobs || bHasGeoTIFFJobs);
            return retval;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool HasOnlyMG4Jobs()
        {
            // Same pattern for MG4: at least one MG4 job and no job of the other seven kinds.
            bool retval = (bHasMG4Jobs && 
                            !(bHasGMLJP2Jobs || bHasNITFJobs || bHasNITFJP2Jobs ||
                              bHasMG2Jobs || bHasMG3Jobs || bHasJP2Jobs || bHasGeoTIFFJobs));
            return retval;
        }

        /// <summary>
        /// Reset sets this to 0. No method in this class reads it.
        /// </summary>
        public int iSelectedJobs;

        /// <summary>
        /// Reset sets each eiMS field to MS_DIRTY. Nothing else in this class reads or writes them.
        /// </summary>
        public MultiStateENUM eiMSFileSize;
        public MultiStateENUM eiMSFileType;
        public MultiStateENUM eiMSImageSize;
        public MultiStateENUM eiMSImageWidth;
        public MultiStateENUM eiMSImageHeight;
        public MultiStateENUM eiMSColorSpace;
        public MultiStateENUM eiMSNumberOfBands;
        public MultiStateENUM eiMSHasAlpha;
        public MultiStateENUM eiMSDataType;

        /// <summary>
        /// The trailing comments name the output formats a property applies to. The class itself
        /// never checks these fields against the job-kind flags.
        /// </summary>
        public MultiStateENUM eiMSJ2KProfileName; // JP2, NITFJP2
        public MultiStateENUM eiMSJ2KProfileFile; // JP2, NITFJP2
        public MultiStateENUM eiMSJ2KPureProfile; // JP2, NITFJP2
        public MultiStateENUM eiMSEncodeOp;
        public MultiStateENUM eiMSEncodeRatioFormat;
        public MultiStateENUM eiMSZoomLevelFormat; // GeoTIFF only
        public MultiStateENUM eiMSOutputFormat;
        public MultiStateENUM eiMSFlattenMosaic;
        public MultiStateENUM eiMSDespecklingFormat;
        public MultiStateENUM eiMSDynamicRange;

        public MultiStateENUM eiMSNumLevels;
        public MultiStateENUM eiMSThumbnailSize;
        public MultiStateENUM eiMSMG2BlockSize;
        public MultiStateENUM eiMSMG2DefBlockSize;
        public MultiStateENUM eiMSEncodeRatio;
        public MultiStateENUM eiMSWeight; //MG2,3,4,JP2,NITF
        public MultiStateENUM eiMSGamma; //MG2,3,4,JP2,NITF
        public MultiStateENUM eiMSDither; //MG2,3,4 //JP2,NITF
        public MultiStateENUM eiMSStatistics;
        public MultiStateENUM eiMSHasPassword; //MG2,3,4
        public MultiStateENUM eiMSPassword;
        public MultiStateENUM eiMSTargetSize;
        public MultiStateENUM eiMSStripHeight;
        public MultiStateENUM eiMSOptimizable;
        public MultiStateENUM eiMSSharpness;
        public MultiStateENUM eiMSKWeight;
        public MultiStateENUM eiMSPipeFilter; //MG3 only
        public MultiStateENUM eiMSMG3BlockSize; //MG3 only
        public MultiStateENUM eiMSTestEncode; //MG3 only
        public MultiStateENUM eiMSApplyColorTransform; //MG4 only
        public MultiStateENUM eiMSRemoveNumLevels; //MG4 only
        public MultiStateENUM eiMSJ2KStripHeight; //JP2, NITF
        public MultiStateENUM eiMSBitsOfPrecision; //MG2,3,4,JP2,NITF

        // new in 5.0
        public MultiStateENUM eiMSJ2KQualityLayers; // JP2, NITFJP2
        public MultiStateENUM eiMSJ2KTileSize; // JP2, NITFJP2
        public MultiStateENUM eiMSJ2KUseTileSize; // JP2, NITFJP2
        public MultiStateENUM eiMSJ2KFlushPeriod; // JP2, NITFJP2
        public MultiStateENUM eiMSJ2KUseFlushPeriod; // JP2, NITFJP2
        public MultiStateENUM eiMSJ2KPrecincts; // JP2, NITFJP2
        public MultiStateENUM eiMSJ2KUsePrecincts; // JP2, NITFJP2
        public MultiStateENUM eiMSJ2KMetadataGML; // JP2, NITFJP2
        public MultiStateENUM eiMSJ2KGMLDataFile; // JP2, NITFJP2
        public MultiStateENUM eiMSWatermarkFile; // (sort of) JP2, JPC, GMLJP2, NITF, NITFJP2, NITFC
        public MultiStateENUM eiMSJ2KProgressionOrder; // JP2, NITFJP2
        public MultiStateENUM eiMSJ2KCodeblockSize; // JP2, NITFJP2
        public MultiStateENUM eiMSJ2KTilePartsR; // JP2, NITFJP2
        public MultiStateENUM eiMSJ2KTilePartsL; // JP2, NITFJP2
        public MultiStateENUM eiMSJ2KTilePartsC; // JP2, NITFJP2
        public MultiStateENUM eiMSJ2KPacketLengthMarkers; // JP2, NITFJP2
        public MultiStateENUM eiMSJ2K97Wavelet; // JP2, NITFJP2
        public MultiStateENUM eiMSJ2KUseTileLengthMarkers; // JP2, NITFJP2
        public MultiStateENUM eiMSJ2KTileLengthMarkers; // JP2, NITFJP2
        public MultiStateENUM eiMSFlatNITF; // NITF,NITFJP2,NITFC
        
        // Bounds Shapefile (5.1)
        public MultiStateENUM eiMSGenerateBoundsShapefile; // JP2, GMLJP2, MG2, MG3, MG4
        /// <summary>
        /// Reset clears this field like the others. It pairs with bBitsPerSampleDirty below.
        /// </summary>
        public MultiStateENUM eiMSBitsPerSample; // JP2, NITFJP2
        
        /// <summary>
        /// Most dirty flags are cleared by ResetDirty and read by IsDirty. A new flag needs adding
        /// to both methods, in addition to being declared here, before it affects change tracking.
        /// </summary>
        public bool bDisplayNameDirty;
        public bool bJ2KProfileNameDirty;
        public bool bJ2KProfileFileDirty;
        public bool bJ2KPureProfileDirty;
        public bool bEncodeOpDirty;
        public bool bOutputFileDirty;
        /// <summary>
        /// Although declared away from bWatermarkDirty, this flag is cleared and read alongside it.
        /// </summary>
        public bool bWatermarkFileDirty; 
        public bool bEncodeRatioFormatDirty;
        public bool bZoomLevelFormatDirty;
        public bool bOutputFormatDirty;
        public bool bExpressServerServerDirty;
        public bool bExpressServerCatalogDirty;
        public bool bExpressServerFolderDirty;
        public bool bExpressServerReplaceDirty;
        public bool bExpressServerCredentialsDirty;
        public bool bFlattenMosaicDirty;
        public bool bDespecklingFormatDirty;
        public bool bDespecklingPointDensityDirty;
        public bool bDespecklingThresholdDirty;
        public bool bDynamicRangeDirty;
        public bool bNoDataSourceDirty;
        public bool bNumLevelsDirty;
        public bool bThumbnailSizeDirty;
        public bool bMG2BlockSizeDirty;
        public bool bMG2DefBlockSizeDirty;
        public bool bEncodeRatioDirty;
        /// <summary>
        /// This is a separate flag from bTargetSizeDirty. Only bTargetSizeDirty is cleared by
        /// ResetDirty or read by IsDirty.
        /// </summary>
        public bool bTargetFileSizeDirty;
        public bool bWeightDirty;
        public bool bGammaDirty;
        public bool bQuantizationDirty;
        public bool bDitherDirty;
        public bool bStatisticsDirty;
        public bool bHasPasswordDirty;
        public bool bPasswordDirty;
        /// <summary>
        /// The flags from bCompanyNameDirty to bGeographicLocationDirty are touched by none of
        /// Reset, ResetDirty and IsDirty, so they keep whatever value callers last set.
        /// </summary>
        public bool bCompanyNameDirty;
        public bool bCopyrightDirty;
        public bool bCreditDirty;
        public bool bSummaryDirty;
        public bool bKeywordsDirty;
        public bool bCommentsDirty;
        public bool bImageIDDirty;
        public bool bImagingDateDirty;
        public bool bImagingTimeDirty;
        public bool bSourceDeviceDirty;
        public bool bScanInfoDirty;
        public bool bGeographicLocationDirty;
        public bool bTargetSizeDirty;
        public bool bStripHeightDirty;
        public bool bOptimizableDirty;
        public bool bSharpnessDirty;
        public bool bKWeightDirty;
        public bool bPipeFilterDirty;
        public bool bMG3BlockSizeDirty;
        public bool bTestEncodeDirty;
        public bool bWatermarkDirty;
        public bool bRemoveNumLevelsDirty;
        public bool bJ2KStripHeightDirty;
        public bool bBitsOfPrecisionDirty;

        public bool bJ2KQualityLayersDirty; // JP2, NITFJP2
        public bool bJ2KTileSizeDirty; // JP2, NITFJP2
        public bool bJ2KUseTileSizeDirty; // JP2, NITFJP2
        public bool bJ2KFlushPeriodDirty; // JP2, NITFJP2
        public bool bJ2KUseFlushPeriodDirty; // JP2, NITFJP2
        public bool bJ2KPrecinctsDirty; // JP2, NITFJP2
        public bool bJ2KUsePrecinctsDirty; // JP2, NITFJP2
        public bool bJ2KMetadataGMLDirty; // JP2, NITFJP2
        public bool bJ2KGMLDataFileDirty; // JP2, NITFJP2
        public bool bJ2KProgressionOrderDirty; // JP2, NITFJP2
        public bool bJ2KCodeblockSizeDirty; // JP2, NITFJP2
        public bool bJ2KTilePartsRDirty; // JP2, NITFJP2
        public bool bJ2KTilePartsLDirty; // JP2, NITFJP2
        public bool bJ2KTilePartsCDirty; // JP2, NITFJP2
        public bool bJ2KPacketLengthMarkersDirty; // JP2, NITFJP2
        public bool bJ2K97WaveletDirty; // JP2, NITFJP2
        public bool bJ2KUseTileLengthMarkersDirty; // JP2, NITFJP2
        public bool bJ2KTileLengthMarkersDirty; // JP2, NITFJP2
        public bool bFlatNITFDirty; // NITF,NITFJP2,NITFC

        // Bounds Shapefile (5.1)
        public bool bGenerateBoundsShapefileDirty;
        public bool bBitsPerSampleDirty;

        /// <summary>
        /// IsDirty reads all of these display and color flags. Only bPreviewColorSpaceDirty and
        /// bSourceDisplayPropsDirty also feed IsPreviewDirty.
        /// </summary>
        public bool bSourceDisplayPropsDirty;
        public bool bPreviewDisplayPropsDirty;
        public bool bPreviewColorSpaceDirty;
        public bool bCropColorsDirty;
        public bool bAOIColorsDirty;
        public bool bColorBalanceColorsDirty;
        public bool bColorBalanceDirty;

        public bool bHistogramMatchMethodDirty;
        public bool bHistogramMatchTileDirty;
        public bool bHistogramMatchFileDirty;
        public bool bHistogramMatchPerBandDirty;
        public bool bMG4ApplyColorTransformDirty;
        /// <summary>
        /// Although declared apart from bEncodeRatioDirty, this flag is cleared and read with it.
        /// </summary>
        public bool bEncodeRatioPerBandDirty;

        /// <summary>
        /// Content flags describing what the selection contains. Reset sets each of them to false.
        /// </summary>
        public bool bHasImages;
        public bool bHasImageMosaics;
        public bool bHasMrSIDMosaics;
        public bool bHasUpdateBaseTiles;
        public bool bHasFlattenMosaics;
        /// <summary>
        /// These eight job-kind flags, from MG2 through GeoTIFF, are the only inputs to
        /// HasEncodeJobs, HasDecodeJobs and the four HasOnly methods.
        /// </summary>
        public bool bHasMG2Jobs;
        public bool bHasMG3Jobs;
        public bool bHasMG4Jobs;
        public bool bHasJP2Jobs;
        public bool bHasGMLJP2Jobs;
        public bool bHasNITFJobs;
        public bool bHasNITFJP2Jobs;
        public bool bHasGeoTIFFJobs;
        public bool bHasLosslessJobs;
        public bool bHasDOQs;
        public bool bHasAreaOfInterest;
        public bool bHasCompositeInput;
        public bool bHasOnlyCompositeInput;
        public bool bHasReprojection;
        public bool bHasColorBalancing;
        public bool bHasAlphaBandImages;
        public bool bHasNonAlphaBandImages;
        public bool bHasOnlyOptimizableJobs;
        public bool bHasQueuedJobs;
        public bool bHasGrayscaleImages;
        public bool bHasRGBImages;
        public bool bHasCMYKImages;
        public bool bHasMultibandImages;
        public bool bHasSignedDataImages;
        public bool bHasFloatingPointImages;

        public bool bAllInputsAreFloatingPoint; // all inputs are 32f or 64f
        public int iMaxMosaicTiles; // max number of tiles found in a mosaic
        public bool bHasMultiSegmentNITFJobs;
        /// <summary>
        /// Because the field is readonly, the same instance lasts for this object's lifetime. Reset
        /// and ResetDirty act on it only through its methods, and IsDirty includes its dirty state.
        /// </summary>
        public readonly UserMetadataSelectionProps userMetadata = new UserMetadataSelectionProps();
        /// <summary>
        /// This flag is separate from userMetadata's own state. Reset sets it to false.
        /// </summary>
        public bool bHasUserMetadata;
        public bool bAllInputsHaveSameNumberOfBands;
        /// <summary>
        /// Reset sets this flag and bAllInputsHaveSameNumberOfBands to false. No method in this
        /// class reads either of them.
        /// </summary>
        public bool bOutputColorSpacesAreBalanceCompatible;
    }
}
