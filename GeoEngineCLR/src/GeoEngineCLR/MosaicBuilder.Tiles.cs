/*
 * Turns a list of file paths into mosaic tiles and keeps tallies of the inputs. Add opens each
 * file and records it in m_scannedFiles and m_dataSources, or lists it in m_skippedFiles or
 * m_badFiles. countTile adds or removes one source's counts in the format, CRS, resolution, data
 * type, colour space and band histograms.
 */
namespace GeoEngineCLR
{
    using TelveLix.LidarAppSupport;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading;

    public partial class MosaicBuilder
    {
        /// <summary>
        /// Adds the files as tiles, reporting progress through OnInspectingFiles. Side files and
        /// files already scanned are skipped (SkippedFiles); files the engine cannot open are
        /// listed in BadFiles. Stops early when the token is cancelled.
        /// </summary>
        public void Add(IList<string> files, CancellationToken token)
        {
            int count = files.Count;
            // Cancellation is checked only before each file, so a file already being opened is
            // finished first.
            for (int i = 0; i < count && !token.IsCancellationRequested; i++)
            {
                string path = files[i];
                // Progress is reported before the file is examined: for three files, 0/3, 1/3 and
                // 2/3, then 3/3 after the loop.
                this.raise_OnInspectingFiles(i, count, false);
                // A path added in this or an earlier call is in m_scannedFiles, so a repeat is
                // skipped rather than opened twice.
                if (MDataSource.IsKnownAuxiliaryFile(path) || m_scannedFiles.Contains(path))
                {
                    m_skippedFiles.Add(path);
                    continue;
                }
                MDataSource source = null;
                try
                {
                    MDataSource.FileFormat format = MDataSource.GuessFormat(path);
                    // The callback is asked only for text files; when it is absent or returns
                    // null, the file is opened by its guessed format instead.
                    ILidarTextSettings text = format == MDataSource.FileFormat.Text && m_textFieldInfoCallback != null ? m_textFieldInfoCallback(path) : null;
                    source = text != null
                        ? MSingleLidarSource.create(path, text.FieldMapping, (int)text.NumHeaderLines, text.ForceFullInitialization)
                        : MDataSource.create(path, format);
                }
                catch (Error)
                {
                    // An engine Error counts the same as a null source, so the file is listed as
                    // bad.
                    source = null;
                }
                if (source == null)
                {
                    m_badFiles.Add(path);
                    continue;
                }
                m_scannedFiles.Add(path);
                m_dataSources.Add(source);
            }
            // Sent even after cancellation, so listeners receive a final count/count report.
            this.raise_OnInspectingFiles(count, count, false);
        }

        /// <summary>
        /// Adds one tile's properties to the tallies, or takes them away when remove is true.
        /// </summary>
        private void countTile(MDataSource source, bool remove)
        {
            // The same code both adds and removes: n is +1 or -1 and scales every histogram
            // update.
            int n = remove ? -1 : 1;
            if (source.IsLidarInput)
                m_numLidar += n;
            else
                m_numRaster += n;
            Module1.UpdateFileFormatHistogram(m_inputFormats, Module1.GetMosaicTileFormat(source), n);
            Module1.AddCrsHistogramCount(m_inputCRS, source.SourceCRS, n);
            MRasterSource raster = source as MRasterSource;
            MImageProps image = raster == null ? null : raster.InputImageProps;
            // Sources that are not raster sources, or have no input image properties, stop after
            // the type, format and CRS tallies.
            if (image == null)
                return;
            double xRes = 0, yRes = 0;
            image.GetResolution(ref xRes, ref yRes);
            // Resolutions are counted near existing buckets, with the image width and height
            // passed alongside.
            Module1.AddHistogramCountNear(m_inputXres, xRes, image.Width, n);
            Module1.AddHistogramCountNear(m_inputYres, yRes, image.Height, n);
            Module1.UpdatePixelDataTypeHistogram(m_inputDataTypes, image.DataType, n);
            Module1.UpdateColorSpaceHistogram(m_inputColorSpaces, image.ColorSpace, n);
            Module1.UpdateIntHistogram(m_inputNumBands, image.NumBands, n);
        }
    }
}
