/*
 * Feeds each job's output, input and image settings into the m_DictMulti dictionaries, which track
 * per setting the values the jobs hold. AddRange adds each job and records it, then calls
 * PurgeDirtyAndNotify once for the whole batch. RecordJob goes from the sink to the source and
 * then to the raster image, returning early where a level is missing, so deeper settings are
 * pushed only for jobs that reach them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Kepler;

namespace GeoEngineCLR
{
    public partial class JobCollection
    {
        /// <summary>
        /// Adds the jobs and records each job's settings in the multi-state dictionaries, then sends
        /// the Multi notices of the settings whose set of values changed.
        /// </summary>
        public void AddRange(IEnumerable<MEncodeJob> jobs)
        {
            foreach (MEncodeJob job in jobs)
            {
                // The job is added before its values are recorded, so the collection already holds
                // it when its values are pushed.
                Add(job);
                RecordJob(job);
            }
            // Runs once per call rather than once per job, and also after an empty sequence; if no
            // handler is set, nothing is sent.
            PurgeDirtyAndNotify?.Invoke();
        }

        /// <summary>
        /// Makes every job's input read its properties again when next asked.
        /// </summary>
        public void ClearCachedProps()
        {
            // Jobs without an input are skipped rather than failing.
            foreach (MEncodeJob job in Items)
            {
                if (job.DataSource != null)
                    job.DataSource.clearCachedProps();
            }
        }

        /// <summary>
        /// Pushes the values one job has. A setting the job does not have is not pushed, so a
        /// collection where only some jobs have it reads Consistent for it.
        /// </summary>
        protected void RecordJob(MEncodeJob job)
        {
            MDataSink sink = job.DataSink;
            if (sink != null)
                m_DictMultiOutputFormat.PushValue(sink.Format);
            string output = job.OutputFileName;
            if (output != null)
            {
                m_DictMultiOutputFileName.PushValue(output);
                // GetDirectoryName gives null for a root path, which is stored as an empty string;
                // for example "C:\out\a.sid" pushes "C:\out".
                m_DictMultiOutputFileDir.PushValue(Path.GetDirectoryName(output) ?? string.Empty);
            }

            MMG4LidarSink mg4 = sink as MMG4LidarSink;
            if (mg4 != null)
            {
                // The block size is pushed as uint, so every job's value lands in one dictionary
                // under one type.
                m_DictMultiBlockSize.PushValue((uint)mg4.BlockSize);
                m_DictMultiRemoveCustomVLRs.PushValue(mg4.RemoveCustomVLRs);
                m_DictMultiSplitGPSTime.PushValue(mg4.SplitGPSTime);
            }
            MEncodeProps props = sink as MEncodeProps;
            if (props != null)
            {
                m_DictMultiEncodeOperation.PushValue(props.EncodeOperation);
                // True only for an MrSID raster input with a plain encode operation; a mosaic or
                // composite operation on the same input pushes false.
                m_DictMultiIsOptimizeJob.PushValue(job.DataSource is MMrSIDRasterSource && props.EncodeOperation == EncodeOperationENUM.ENCODE_OP_ENCODE);
            }

            MDataSource source = job.DataSource;
            // With no input, none of the input or image settings below are pushed for this job.
            if (source == null)
                return;
            m_DictMultiInputFileType.PushValue(source.Format);
            m_DictMultiInputFileSize.PushValue(source.FileSize);
            if (source.FirstPath != null)
                m_DictMultiInputFilePath.PushValue(source.FirstPath);
            // A missing CRS is pushed as the EPSG-0 CRS, which IsNullOrEmpty treats as empty, so
            // jobs without a CRS are counted as one shared value instead of being skipped.
            m_DictMultiSourceCRS.PushValue(source.SourceCRS ?? new CoordinateReferenceSystem(0));
            m_DictMultiTargetCRS.PushValue(source.TargetCRS ?? new CoordinateReferenceSystem(0));
            MShapefileCroppingParams shapes = source.Cropping as MShapefileCroppingParams;
            if (shapes != null)
                m_DictMultiEachPolygonSeparate.PushValue(shapes.Mode == MShapefileCroppingParams.CropMode.separate_file);

            MLidarSource lidar = source as MLidarSource;
            MMosaicLidarSource lidarMosaic = source as MMosaicLidarSource;
            if (lidarMosaic != null)
            {
                // A mosaic counts once, with its first text tile.
                foreach (MLidarSource tile in lidarMosaic.Sources)
                {
                    // The loop stops at the first tile for which AddTxtLidarSource returns true,
                    // so later tiles are not offered.
                    if (AddTxtLidarSource(tile))
                        break;
                }
            }
            else if (lidar != null)
            {
                AddTxtLidarSource(lidar);
            }

            MRasterSource raster = source as MRasterSource;
            MImageProps image = raster == null ? null : raster.InputImageProps;
            // Lidar and other non-raster inputs, and rasters without image properties, end here
            // with no image values pushed.
            if (image == null)
                return;
            m_DictMultiWidth.PushValue(image.Width);
            m_DictMultiHeight.PushValue(image.Height);
            m_DictMultiNumBands.PushValue(image.NumBands);
            m_DictMultiPixelDataType.PushValue(image.DataType);
            ColorSpaceENUM colorSpace = Module1.ToColorSpaceENUM(image.ColorSpace);
            m_DictMultiPixelColorSpace.PushValue(colorSpace);
            // True only when the converted colour space is CMYK and the samples are unsigned
            // 16-bit.
            m_DictMultiIsCMYK16.PushValue(colorSpace == ColorSpaceENUM.CMYK && image.DataType == PixelDataTypeENUM.PIXEL_DATA_TYPE_U16);
            m_DictMultiIsColorComposite.PushValue(raster is MColorCompositeRasterSource);
            m_DictMultiIsColorTransform.PushValue(raster.ColorBalancing != null && raster.ColorBalancing.HasTransform());
            m_DictMultiFileFormatString.PushValue(job.FileTypeString());
            // Casting Width to long first makes the whole product 64-bit; for example 50000 ×
            // 50000 × 4 bands × 2 bytes is 20,000,000,000, which would overflow an int.
            m_DictMultiNominalFileSize.PushValue((long)image.Width * image.Height * image.NumBands * Module1.BytesPerSample(image.DataType));
            // The resolutions start at 0 because GetResolution takes them by ref, which needs them
            // assigned first; the extent values are out parameters and need no start value.
            double xMin, yMax, xMax, yMin, xRes = 0, yRes = 0;
            image.GetGeoExtent(false, out xMin, out yMax, out xMax, out yMin);
            image.GetResolution(ref xRes, ref yRes);
            m_DictMultiLeft.PushValue(xMin);
            m_DictMultiTop.PushValue(yMax);
            m_DictMultiRight.PushValue(xMax);
            m_DictMultiBottom.PushValue(yMin);
            m_DictMultiXres.PushValue(xRes);
            m_DictMultiYres.PushValue(yRes);
        }
    }
}
