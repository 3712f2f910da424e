using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using GeoEngineCLR;
using gxcommon_wpf;
using Kepler;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TelveLix.LidarAppSupport;

namespace UnitTests
{
    /// <summary>
    /// Jobs edited in dialogs: the copy a dialog edits carries its own settings, which
    /// the job list then stores; the output formats offered are ones the program writes.
    /// </summary>
    [TestClass]
    public class JobEditTests
    {
        private static string s_dir;

        [ClassInitialize]
        public static void Setup(TestContext context)
        {
            s_dir = Path.Combine(Path.GetTempPath(), "JobEditTests");
            Directory.CreateDirectory(s_dir);
            if (Globals.PREFS == null)
                Globals.PREFS = new Preferences();
        }

        private static string WritePng(string name)
        {
            string path = Path.Combine(s_dir, name);
            using (Bitmap bmp = new Bitmap(8, 8))
                bmp.Save(path, System.Drawing.Imaging.ImageFormat.Png);
            return path;
        }

        /// <summary>
        /// A dialog edits job.copy(); UpdateSelectedJob stores the copy's EncodeSettings in the
        /// tree node. Those settings are the copy's, hold the edit, keep the job's other settings,
        /// and the original job is left as it was.
        /// </summary>
        [TestMethod]
        public void EditOnCopiedJobIsWhatItsSettingsHold()
        {
            EncodeSettings original = new EncodeSettings();
            original.EncodeJob.DataSource = MDataSource.create(WritePng("copy.png"), MDataSource.FileFormat.PNG);
            MEncodeProps props = MEncodeProps.create();
            props.OutputFormat = OutputFormatENUM.JPEG2000;
            original.EncodeJob.DataSink = props;
            original.stJ2KProfileName = "Fine";

            MEncodeJob copy = original.EncodeJob.copy();
            ((MEncodeProps)copy.DataSink).OutputFormat = OutputFormatENUM.OutputFormat_NITFJP2;

            EncodeSettings stored = (EncodeSettings)copy.EncodeSettings;
            Assert.AreSame(copy, stored.EncodeJob);
            Assert.AreEqual(OutputFormatENUM.OutputFormat_NITFJP2, ((MEncodeProps)stored.EncodeJob.DataSink).OutputFormat);
            Assert.AreEqual("Fine", stored.stJ2KProfileName);
            Assert.AreSame(original, original.EncodeJob.EncodeSettings);
            Assert.AreEqual(OutputFormatENUM.JPEG2000, ((MEncodeProps)original.EncodeJob.DataSink).OutputFormat);
        }

        /// <summary>
        /// A raster mosaic of two tiles is offered formats that have a file extension (the ones
        /// the program writes); it keeps its MG4 default and its .sid output name.
        /// </summary>
        [TestMethod]
        public void RasterMosaicIsOfferedWrittenFormatsAndKeepsMG4()
        {
            var builder = new MosaicBuilder(false, false);
            builder.Add(new[] { WritePng("tileA.png"), WritePng("tileB.png") }, CancellationToken.None);
            // As the dialog's constructor and AddFiles leave it; its Builder setter needs WPF.
            var model = new AddMosaicDialogViewModel();
            typeof(AddMosaicDialogViewModel).GetField("_builder", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(model, builder);
            model.OutputFile = Strings.AssembleFileName(s_dir, "Mosaic", "sid");
            model.IsBusy = false;

            foreach (OutputFormatENUM format in model.OutputFormats.Keys)
                Assert.AreNotEqual("", GxUtils.GetExtensionForOutputFormat(format), format.ToString());
            Assert.AreEqual(OutputFormatENUM.OutputFormat_MG4R, model.SelectedOutputFormat);
            Assert.AreEqual(Path.Combine(s_dir, "Mosaic.sid"), model.OutputFile);

            // 8-bit CMYK tiles, which the engine stand-in cannot read from a file, keep the
            // formats that take CMYK, 16-bit or not, and lose the others.
            builder.InputColorSpaceCounts.Clear();
            builder.InputColorSpaceCounts[ColorSpaceType.COLORSPACE_CMYK] = 2;
            Assert.IsTrue(model.OutputFormats.ContainsKey(OutputFormatENUM.OutputFormat_GeoTIFF));
            Assert.IsFalse(model.OutputFormats.ContainsKey(OutputFormatENUM.JPEG2000));
        }

        /// <summary>
        /// Each format Job options offers a LiDAR job is taken by the job when chosen, and MG4,
        /// its default, is among them.
        /// </summary>
        [TestMethod]
        public void LidarJobIsOfferedFormatsItTakes()
        {
            MEncodeJob job = MEncodeJob.create();
            job.DataSink = MMG4LidarSink.create();
            job.OutputFileName = Path.Combine(s_dir, "points.sid");

            var model = new JobOptionsViewModel(null) { Options = new JobCollection(new[] { job }, false, null) };
            Assert.IsTrue(model.OutputFormats.ContainsKey(OutputFormatENUM.OutputFormat_MG4L));
            foreach (OutputFormatENUM format in model.OutputFormats.Keys)
            {
                model.Options.OutputFormat = format;
                Assert.AreEqual(MultiState.Identical, model.Options.MultiOutputFormat, format.ToString());
                Assert.AreEqual(format, job.DataSink.Format);
            }
        }
    }
}
