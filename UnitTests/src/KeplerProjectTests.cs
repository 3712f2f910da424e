using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using GeoEngineCLR;
using Kepler;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace UnitTests
{
    /// <summary>
    /// Kepler: jobs made of images, mosaics and colour composites, kept in a project file
    /// and opened again, and damaged project files.
    /// </summary>
    [TestClass]
    public class KeplerProjectTests
    {
        private static string s_dir;

        [ClassInitialize]
        public static void Init(TestContext context)
        {
            s_dir = Path.Combine(Path.GetTempPath(), "kepler_project_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(s_dir);
            Globals.PREFS = new Preferences();
        }

        private static string Image(string name, int width, int height, PixelFormat format)
        {
            string path = Path.Combine(s_dir, name);
            using (Bitmap bmp = new Bitmap(width, height, format))
                bmp.Save(path, ImageFormat.Png);
            return path;
        }

        private static EncodeSettings Job(MDataSource source, string name, OutputFormatENUM format)
        {
            EncodeSettings settings = new EncodeSettings();
            settings.EncodeJob.DataSource = source;
            MEncodeProps sink = MEncodeProps.create();
            sink.OutputFormat = format;
            settings.EncodeJob.DataSink = sink;
            settings.EncodeJob.JobName = name;
            settings.setOutputFile(Path.Combine(s_dir, name + ".out"));
            return settings;
        }

        private static List<EncodeSettings> SaveAndOpen(params EncodeSettings[] jobs)
        {
            string file = Path.Combine(s_dir, Guid.NewGuid().ToString("N") + ".xml");
            XmlDocument doc = KeplerProject.CreateProjectDocument();
            foreach (EncodeSettings job in jobs)
                KeplerProject.WriteJob(doc, job);
            KeplerProject.WriteProjectDocument(doc, file);
            Assert.AreEqual(ProjectTags.XML_FILEHEADER, File.ReadAllLines(file)[0]);
            return KeplerProject.ReadProjectDocument(file);
        }

        [TestMethod]
        public void ImageJobs_SavedAndOpened_KeepInputsAndSettings()
        {
            EncodeSettings rgb = Job(MDataSource.create(Image("rgb.png", 4, 3, PixelFormat.Format24bppRgb), MDataSource.FileFormat.Unknown), "rgb", OutputFormatENUM.OutputFormat_MG4R);
            EncodeSettings argb = Job(MDataSource.create(Image("argb.png", 5, 2, PixelFormat.Format32bppArgb), MDataSource.FileFormat.Unknown), "argb", OutputFormatENUM.JPEG2000);
            ((MEncodeProps)rgb.EncodeJob.DataSink).CompressionRatio.setupCompressionRatio(20);
            ((MEncodeProps)argb.EncodeJob.DataSink).CompressionRatio.setupLossless();
            argb.stJ2KProfileName = "profile";
            argb.bHistogramMatchPerBand = false;

            List<EncodeSettings> opened = SaveAndOpen(rgb, argb);

            Assert.AreEqual(2, opened.Count);
            uint[,] sizes = { { 4, 3, 3 }, { 5, 2, 4 } };
            EncodeSettings[] saved = { rgb, argb };
            for (int i = 0; i < 2; i++)
            {
                MEncodeJob job = opened[i].EncodeJob;
                Assert.AreEqual(saved[i].EncodeJob.JobName, job.JobName);
                Assert.AreEqual(saved[i].getOutputFile(), job.OutputFileName);
                Assert.AreEqual(saved[i].EncodeJob.DataSource.FirstPath, job.DataSource.FirstPath);
                MEncodeProps savedSink = (MEncodeProps)saved[i].EncodeJob.DataSink, sink = (MEncodeProps)job.DataSink;
                Assert.AreEqual(savedSink.OutputFormat, sink.OutputFormat);
                Assert.AreEqual(savedSink.CompressionRatio.Method, sink.CompressionRatio.Method);
                Assert.AreEqual(savedSink.CompressionRatio.CompressionRatio, sink.CompressionRatio.CompressionRatio);
                Assert.AreEqual(saved[i].stJ2KProfileName, opened[i].stJ2KProfileName);
                Assert.AreEqual(saved[i].bHistogramMatchPerBand, opened[i].bHistogramMatchPerBand);
                MImageProps props = job.RasterSource.InputImageProps;
                Assert.AreEqual(sizes[i, 0], props.Width);
                Assert.AreEqual(sizes[i, 1], props.Height);
                Assert.AreEqual(sizes[i, 2], (uint)props.NumBands);
            }
        }

        [TestMethod]
        public void MosaicAndComposite_SavedAndOpened_KeepTheirSources()
        {
            MMosaicRasterSource mosaic = MMosaicRasterSource.create();
            MColorCompositeRasterSource composite = MColorCompositeRasterSource.create();
            for (int i = 0; i < 2; i++)
                mosaic.push((MRasterSource)MDataSource.create(Image("tile" + i + ".png", 4, 4, PixelFormat.Format24bppRgb), MDataSource.FileFormat.Unknown));
            // As the composite dialog makes it: its colour space, then one source per band.
            composite.ColorSpace = ColorSpaceENUM.RGB;
            for (int i = 0; i < 3; i++)
                composite.push((MRasterSource)MDataSource.create(Image("band" + i + ".png", 3, 3, PixelFormat.Format8bppIndexed), MDataSource.FileFormat.Unknown));

            List<EncodeSettings> opened = SaveAndOpen(Job(mosaic, "mosaic", OutputFormatENUM.OutputFormat_MG4R), Job(composite, "composite", OutputFormatENUM.OutputFormat_MG4R));

            MMosaicRasterSource openedMosaic = (MMosaicRasterSource)opened[0].EncodeJob.DataSource;
            MColorCompositeRasterSource openedComposite = (MColorCompositeRasterSource)opened[1].EncodeJob.DataSource;
            Assert.AreEqual(ColorSpaceENUM.RGB, openedComposite.ColorSpace);
            CollectionAssert.AreEqual(Paths(mosaic.Sources), Paths(openedMosaic.Sources));
            CollectionAssert.AreEqual(Paths(composite.Sources), Paths(openedComposite.Sources));
        }

        private static List<string> Paths(IEnumerable<MRasterSource> sources)
        {
            List<string> paths = new List<string>();
            foreach (MRasterSource source in sources)
                paths.Add(source.FirstPath);
            return paths;
        }

        // The composite dialog reaches JobListWrapper, whose job tree is WPF.
        [TestMethod, TestCategory("WPF")]
        public void CompositeDialog_MakesOneSourcePerBand()
        {
            using (CompositeImageDlg dlg = new CompositeImageDlg())
            {
                ListView bands = (ListView)typeof(CompositeImageDlg).GetField("ListViewBands", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dlg);
                for (int i = 0; i < bands.Items.Count; i++)
                    bands.Items[i].SubItems[1].Text = Image("dlgband" + i + ".png", 3, 3, PixelFormat.Format8bppIndexed);
                typeof(CompositeImageDlg).GetField("m_bDirty", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(dlg, true);
                typeof(CompositeImageDlg).GetMethod("BtnOK_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dlg, new object[] { null, EventArgs.Empty });
                Assert.AreEqual(DialogResult.OK, dlg.DialogResult);
                Assert.AreEqual(3, dlg.GetRasterSource().Sources.Count);
                Assert.AreEqual(ColorSpaceENUM.RGB, dlg.GetRasterSource().ColorSpace);
            }
        }

        [TestMethod]
        public void DamagedOrNewerProjectFile_IsRefusedWithItsMessage()
        {
            string truncated = Path.Combine(s_dir, "truncated.xml");
            File.WriteAllText(truncated, ProjectTags.XML_FILEHEADER + "\n<KeplerProject Version=\"9.5\"><Job Name=\"a\">");
            string newer = Path.Combine(s_dir, "newer.xml");
            File.WriteAllText(newer, "<KeplerProject Version=\"10.0\"/>");
            string other = Path.Combine(s_dir, "other.xml");
            File.WriteAllText(other, "<Profile/>");

            foreach (string file in new[] { truncated, newer, other })
                Assert.ThrowsException<XmlException>(() => KeplerProject.ReadProjectDocument(file));
            StringAssert.Contains(Assert.ThrowsException<XmlException>(() => KeplerProject.ReadProjectDocument(newer)).Message, "10.0");
            StringAssert.Contains(Assert.ThrowsException<XmlException>(() => KeplerProject.ReadProjectDocument(other)).Message, "not a project file");
        }
    }
}
