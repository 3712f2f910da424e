/*
 * Exercises GeoEngineCLR on small files written to a shared temporary directory. The files are
 * PNGs drawn with System.Drawing and a three-point text file for LiDAR jobs. JobCollection is
 * checked for how it folds the settings of several jobs into a MultiState and writes one value
 * back to each job. MDataSource and MosaicBuilder are checked for how they detect, accept, skip or
 * refuse inputs. The last test registers handlers on the static GxUtils.OnUnknownFileType and
 * removes each in a finally block, so later tests see no handler left behind.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using GeoEngineCLR;
using Kepler;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TelveLix.LidarAppSupport;
using TelveLix.LidarSDK;

namespace UnitTests
{
    /// <summary>
    /// GeoEngineCLR over the engine stand-in: job collections, sources, mosaics and the file
    /// type of an input.
    /// </summary>
    [TestClass]
    public class GeoEngineTests
    {
        /// <summary>
        /// Fixed name under the temp path, so reruns overwrite the same files. Tests in this class
        /// share it.
        /// </summary>
        private static string s_dir;

        [ClassInitialize]
        public static void Setup(TestContext context)
        {
            s_dir = Path.Combine(Path.GetTempPath(), "GeoEngineTests");
            Directory.CreateDirectory(s_dir);
        }

        private static string WritePng(string name, int width, int height, PixelFormat format)
        {
            string path = Path.Combine(s_dir, name);
            using (Bitmap bitmap = new Bitmap(width, height, format))
            {
                // One half-transparent pixel. The 24-bit formats drop its alpha, while
                // Format32bppArgb keeps it, which gives the RGBA test its fourth band.
                bitmap.SetPixel(0, 0, Color.FromArgb(128, 200, 10, 20));
                bitmap.Save(path, ImageFormat.Png);
            }
            // Returns the full path, which the tests compare against paths the engine reports.
            return path;
        }

        private static MEncodeJob LidarJob(int blockSize)
        {
            string path = Path.Combine(s_dir, "points.txt");
            // A header line followed by two X Y Z points.
            File.WriteAllText(path, "x y z\n1 2 3\n4 5 6\n");
            PointInfo xyz = new PointInfo();
            // Three channels declared alike in every LidarJob, so two such jobs have the same
            // field mapping.
            xyz.init(3);
            xyz.getChannel(0).init("X", DataType.FLOAT64, 32, 0.01);
            xyz.getChannel(1).init("Y", DataType.FLOAT64, 32, 0.01);
            xyz.getChannel(2).init("Z", DataType.FLOAT64, 32, 0.01);
            MMG4LidarSink sink = MMG4LidarSink.create();
            // The only setting that differs between jobs built here, which lets the test vary
            // MultiBlockSize alone.
            sink.BlockSize = blockSize;
            MEncodeJob job = MEncodeJob.create();
            job.DataSource = MSingleLidarSource.create(path, xyz, 1, false);
            job.DataSink = sink;
            job.OutputFileName = Path.Combine(s_dir, "points.sid");
            return job;
        }

        [TestMethod]
        public void JobCollectionAggregatesSettingsAndWritesChangesToEveryJob()
        {
            // Both jobs have 4096, so the collection reports Identical and BlockSize reads back
            // 4096.
            var same = new JobCollection(new[] { LidarJob(4096), LidarJob(4096) }, false, null);
            Assert.AreEqual(MultiState.Identical, same.MultiBlockSize);
            Assert.AreEqual(MultiState.Identical, same.MultiFieldMapping);
            Assert.AreEqual(4096u, same.BlockSize);
            // A bare job has no source, so the collection has no field mapping to report.
            Assert.IsNull(new JobCollection(new[] { MEncodeJob.create() }, false, null).FieldMapping, "no TXT job, no mapping");

            // Block sizes 4096 and 2048, plus a job with no sink at all.
            var jobs = new List<MEncodeJob> { LidarJob(4096), LidarJob(2048), MEncodeJob.create() };
            var mixed = new JobCollection(jobs, false, null);
            // The job lacking the setting yields Consistent, not Mixed.
            Assert.AreEqual(MultiState.Consistent, mixed.MultiBlockSize, "a job without the setting");
            mixed.RemoveAt(2);
            // The collection is rebuilt from its own two remaining jobs, and its state is read
            // from them: 4096 against 2048 gives Mixed.
            mixed = new JobCollection(mixed, false, null);
            Assert.AreEqual(MultiState.Mixed, mixed.MultiBlockSize);

            // The setter writes 8192 to every job. The state becomes Identical with no rebuild,
            // and the loop checks each job's sink.
            mixed.BlockSize = 8192;
            Assert.AreEqual(MultiState.Identical, mixed.MultiBlockSize);
            foreach (MEncodeJob job in mixed)
                Assert.AreEqual(8192, ((MMG4LidarSink)job.DataSink).BlockSize);
        }

        [TestMethod]
        public void SourceOnPngReportsSizeBandsAndType()
        {
            // With Unknown given, the format is found from the file itself and a PNG source comes
            // back: 5 by 3 pixels, 3 bands, 8-bit.
            MDataSource rgb = MDataSource.create(WritePng("rgb.png", 5, 3, PixelFormat.Format24bppRgb), MDataSource.FileFormat.Unknown);
            Assert.IsInstanceOfType(rgb, typeof(MPNGRasterSource));
            MImageProps props = ((MRasterSource)rgb).InputImageProps;
            Assert.AreEqual(5u, props.Width);
            Assert.AreEqual(3u, props.Height);
            Assert.AreEqual(3, props.NumBands);
            Assert.AreEqual(PixelDataTypeENUM.GE_DT_UINT8, ((MRasterSource)rgb).DataType);

            // The 32-bit ARGB file reports 4 bands, of which 3 remain without alpha.
            MRasterSource rgba = (MRasterSource)MDataSource.create(WritePng("rgba.png", 2, 2, PixelFormat.Format32bppArgb), MDataSource.FileFormat.PNG);
            Assert.AreEqual(4, rgba.NumBands);
            Assert.AreEqual(3, rgba.InputImageProps.NumBandsWithoutAlpha);
        }

        [TestMethod]
        public void MosaicIsBuiltFromTwoTiles()
        {
            string a = WritePng("tileA.png", 4, 4, PixelFormat.Format24bppRgb);
            string b = WritePng("tileB.png", 4, 4, PixelFormat.Format24bppRgb);
            var builder = new MosaicBuilder(false, false);
            // Path a is listed twice. Only 2 inputs are counted, and the repeat lands in
            // SkippedFiles.
            builder.Add(new[] { a, b, a }, CancellationToken.None);
            Assert.AreEqual(2, builder.NumberOfInputFiles);
            CollectionAssert.AreEqual(new[] { a }, builder.SkippedFiles, "a file scanned twice is skipped");
            Assert.IsTrue(builder.IsRaster && builder.HasCompatiblePixelProps && !builder.IsMultiCRS);

            MMosaicRasterSource mosaic = MMosaicRasterSource.create();
            // Each tile is pushed in builder order, so FirstPath is a and FileSize is the two
            // files' sizes added together.
            foreach (MDataSource tile in builder.DataSources)
                mosaic.push((MRasterSource)tile);
            Assert.AreEqual(2, mosaic.NumChildren);
            Assert.IsTrue(mosaic.TilesHaveOneCRS());
            Assert.AreEqual(new FileInfo(a).Length + new FileInfo(b).Length, mosaic.FileSize);
            Assert.AreEqual(a, mosaic.FirstPath);
        }

        [TestMethod]
        public void UnreadableInputsAreRefused()
        {
            string sid = Path.Combine(s_dir, "image.sid");
            File.WriteAllText(sid, "not an image");
            // A .sid name with text content is refused with null, as are a missing file and a .png
            // that holds text.
            Assert.IsNull(MDataSource.create(sid, MDataSource.FileFormat.Unknown), "MrSID is not readable by the stand-in");
            Assert.IsNull(MDataSource.create(Path.Combine(s_dir, "missing.png"), MDataSource.FileFormat.Unknown));
            string fake = Path.Combine(s_dir, "fake.png");
            File.WriteAllText(fake, "not a png");
            Assert.IsNull(MDataSource.create(fake, MDataSource.FileFormat.Unknown));

            var builder = new MosaicBuilder(false, false);
            // The text posing as PNG goes to BadFiles. The .tfw name counts as skipped, not bad.
            builder.Add(new[] { fake, Path.Combine(s_dir, "tileA.tfw") }, CancellationToken.None);
            CollectionAssert.AreEqual(new[] { fake }, builder.BadFiles);
            Assert.AreEqual(1, builder.SkippedFiles.Count, "world files are side files");
            // Loading into a mosaic throws Error instead of returning null.
            Assert.ThrowsException<Error>(() => MMosaicRasterSource.create().load(fake));
        }

        /// <summary>
        /// A name that tells no type goes to the handler the program registers (the identify-type
        /// dialog); cancelling it refuses the file, a type picked there is taken.
        /// </summary>
        [TestMethod]
        public void UnknownFileTypeIsAskedForAndRefusedOnCancel()
        {
            var format = MDataSource.FileFormat.Unknown;
            // A .png name is recognised without consulting any handler.
            Assert.AreEqual(StatusENUM.GX_OK, GxUtils.GetFileTypeFromName("tile.png", false, false, ref format));
            Assert.AreEqual(MDataSource.FileFormat.PNG, format);

            // The cancel handler leaves f alone, while pickPng writes PNG into it.
            GetFileTypeDelegate cancel = (string name, bool multiple, ref MDataSource.FileFormat f) => System.Windows.Forms.DialogResult.Cancel;
            GetFileTypeDelegate pickPng = (string name, bool multiple, ref MDataSource.FileFormat f) => { f = MDataSource.FileFormat.PNG; return System.Windows.Forms.DialogResult.OK; };
            GxUtils.OnUnknownFileType += cancel;
            try
            {
                Assert.AreEqual(StatusENUM.GX_CANCELED, GxUtils.GetFileTypeFromName("scan.xyz123", false, false, ref format));
                // Format held PNG from the first call and now reads Unknown, although the cancel
                // handler wrote nothing. The call resets it itself.
                Assert.AreEqual(MDataSource.FileFormat.Unknown, format);
            }
            finally
            {
                // Removed in finally so a failed assert cannot leave the handler on the static
                // event for later tests.
                GxUtils.OnUnknownFileType -= cancel;
            }
            GxUtils.OnUnknownFileType += pickPng;
            try
            {
                // Format starts Unknown and the handler's pick comes back through the ref
                // parameter with GX_OK.
                Assert.AreEqual(StatusENUM.GX_OK, GxUtils.GetFileTypeFromName("scan.xyz123", false, false, ref format));
                Assert.AreEqual(MDataSource.FileFormat.PNG, format);
            }
            finally
            {
                GxUtils.OnUnknownFileType -= pickPng;
            }
        }
    }
}
