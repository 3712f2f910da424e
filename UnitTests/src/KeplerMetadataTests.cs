/*
 * Drives Kepler's metadata, NITF and publish features the way a user would, with no one at the
 * screen. NewJob builds jobs over a temporary folder and image that Init creates once for the
 * class. The WinForms dialogs those features open modally are answered by OnModal, which watches
 * Application.Idle while a dialog blocks and hands it to the test's lambda. That lambda fills
 * fields and clicks buttons reached by name through Field. WriteTwoPageTiff supplies a file whose
 * two pages differ in size and colour, so a test can tell which segment was read or written.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using GeoEngineCLR;
using Kepler;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using NativeEngine;

namespace UnitTests
{
    /// <summary>
    /// Kepler: metadata kept with a job through a saved project, NITF security fields and
    /// image comments set from Tools > Metadata, and the files Tools > Publish accepts.
    /// </summary>
    [TestClass]
    public class KeplerMetadataTests
    {
        /// <summary>
        /// One folder per run, named with a fresh GUID, so files from earlier or parallel runs
        /// cannot collide; every test writes into it.
        /// </summary>
        private static string s_dir;
        /// <summary>
        /// The shared 8x8 input. Its file name is what the NITF test expects as the segment name,
        /// and it is the file Publish must refuse.
        /// </summary>
        private static string s_image;

        [ClassInitialize]
        public static void Init(TestContext context)
        {
            s_dir = Path.Combine(Path.GetTempPath(), "kepler_metadata_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(s_dir);
            s_image = Path.Combine(s_dir, "in.png");
            using (Bitmap bmp = new Bitmap(8, 8))
                bmp.Save(s_image);
            // Set unconditionally, so these tests run against a new Preferences object rather than
            // one another class may have changed.
            Globals.PREFS = new Preferences();
        }

        /// <summary>
        /// Name serves as both the job name and the output file's stem, so "nitf1" writes
        /// s_dir/nitf1.out. Input falls back to s_image when null.
        /// </summary>
        private static EncodeSettings NewJob(string name, OutputFormatENUM format, string input = null)
        {
            EncodeSettings settings = new EncodeSettings();
            settings.EncodeJob.DataSource = MDataSource.create(input ?? s_image, MDataSource.FileFormat.Unknown);
            MEncodeProps props = MEncodeProps.create();
            props.OutputFormat = format;
            settings.EncodeJob.DataSink = props;
            settings.EncodeJob.JobName = name;
            settings.setOutputFile(Path.Combine(s_dir, name + ".out"));
            return settings;
        }

        /// <summary>Hands each modal window to the given action as it opens.</summary>
        private sealed class OnModal : IDisposable
        {
            private readonly Action<Form> m_action;

            /// <summary>
            /// Subscribing in the constructor and unsubscribing in Dispose ties the handler to the
            /// using block. Idle keeps firing from the modal dialog's own message loop while
            /// ShowDialog blocks, which is when the action runs.
            /// </summary>
            public OnModal(Action<Form> action)
            {
                m_action = action;
                Application.Idle += OnIdle;
            }

            private void OnIdle(object sender, EventArgs e)
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (form.Modal && form.Visible)
                    {
                        // Only the first visible modal form is handled per Idle event. Idle fires
                        // again while the form stays open, so each lambda ends by clicking a
                        // button or closing the form.
                        m_action(form);
                        return;
                    }
                }
            }

            public void Dispose() { Application.Idle -= OnIdle; }
        }

        /// <summary>
        /// Throws NullReferenceException when no such non-public field exists, which fails the test
        /// at the field name that changed.
        /// </summary>
        private static object Field(object target, string name)
        {
            return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        /// <summary>In Image Comments, chooses one comment and types its text.</summary>
        private static void SetOneComment(Form form, string text)
        {
            ComboBox count = (ComboBox)Field(form, "ComboNumComments");
            // Index 1 is the one-comment choice; setting SelectedIndex in code does not raise
            // SelectionChangeCommitted, so the handler is invoked by hand to lay out the comment
            // box before it is filled.
            count.SelectedIndex = 1;
            form.GetType().GetMethod("ComboNumComments_SelectionChangeCommitted", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { count, EventArgs.Empty });
            ((TextBox)Field(form, "EditComment1")).Text = text;
        }

        /// <summary>A TIFF of two grey pages, 1x1 black then 2x1 white, written by hand: Mono cannot add pages.</summary>
        private static void WriteTwoPageTiff(string path)
        {
            // Layout: a 4-byte header, the offset 8 of the first directory, then per page a
            // directory followed by its pixels. Each directory is 2 + 9×12 + 4 = 114 bytes, so
            // pixels start at ifd + 114. Page 0: directory at 8, pixels at 122, next directory at
            // 8 + 116 = 124. Page 1: directory at 124, pixels at 238, next offset 0.
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                w.Write(new byte[] { 0x49, 0x49, 42, 0 });
                w.Write(8u);
                for (uint page = 0, ifd = 8; page < 2; page++, ifd += 116)
                {
                    // width, height, bits, no compression, grey, strip offset, samples, rows per strip, strip size
                    uint[,] entries = { { 256, page + 1 }, { 257, 1 }, { 258, 8 }, { 259, 1 }, { 262, 1 }, { 273, ifd + 114 }, { 277, 1 }, { 278, 1 }, { 279, page + 1 } };
                    w.Write((ushort)9);
                    for (int i = 0; i < 9; i++)
                    {
                        w.Write((ushort)entries[i, 0]);
                        // Every entry is written as tag, type, a count of 1 and a 4-byte value, 12
                        // bytes in all, matching the 108 bytes counted above.
                        w.Write((ushort)4);
                        w.Write(1u);
                        w.Write(entries[i, 1]);
                    }
                    w.Write(page == 0 ? ifd + 116 : 0u);
                    // Two pixel bytes per page. Page 0 writes 0x0000, whose first byte is its
                    // single black pixel (strip size 1). Page 1 writes 0xFFFF, its two white
                    // pixels (strip size 2).
                    w.Write((ushort)(page * 0xFFFF));
                }
            }
        }

        [TestMethod]
        public unsafe void MetadataAppliedToAJob_IsThereWhenTheProjectIsReopened()
        {
            EncodeSettings job = NewJob("tagged", OutputFormatENUM.OutputFormat_MG4R);
            using (MetadataTemplate template = new MetadataTemplate())
            {
                MetadataPropsState props = template.GetOrCreateMetadataProps()->getProps();
                // The ampersand checks that the value survives XML escaping in the saved project.
                props.UserTags.Add(new KeyValuePair<string, string>("Owner", "A & B"));
                props.XRes = 0.25;
                MetadataManager2.ApplyMetadata(job.EncodeJob, template.GetMetadataProps());
            }

            string file = Path.Combine(s_dir, "tagged.xml");
            XmlDocument doc = KeplerProject.CreateProjectDocument();
            KeplerProject.WriteJob(doc, job);
            KeplerProject.WriteProjectDocument(doc, file);
            // Only the project file links the original job to this one, so whatever metadata is
            // found was written to and read from the XML.
            EncodeSettings opened = KeplerProject.ReadProjectDocument(file)[0];

            using (MetadataTemplate kept = MetadataManager2.GetMetadata(opened.EncodeJob))
            {
                MetadataPropsState props = kept.GetMetadataProps()->getProps();
                Assert.AreEqual(1, props.UserTags.Count);
                Assert.AreEqual("Owner", props.UserTags[0].Key);
                Assert.AreEqual("A & B", props.UserTags[0].Value);
                Assert.AreEqual(0.25, props.XRes);
                // Values never set stay unset after the round trip instead of turning into zeros
                // or empty strings.
                Assert.IsTrue(double.IsNaN(props.YRes) && props.Wkt == null);
            }

            // Edit in Tools > Metadata opens the editor with the job's image tags ticked; applying it
            // unchanged keeps them.
            bool ticked = false;
            // BtnEdit opens the editor modally; the lambda records whether XRes came up ticked,
            // then applies without changes.
            using (MetadataManager2 manager = new MetadataManager2(new List<MEncodeJob> { opened.EncodeJob }))
            using (new OnModal(form =>
                {
                    ticked = ((CheckBox)Field(form, "ChkXRes")).Checked;
                    ((Button)Field(form, "BtnApply")).PerformClick();
                }))
            {
                manager.Show();
                ((Button)Field(manager, "BtnEdit")).PerformClick();
            }
            Assert.IsTrue(ticked);
            using (MetadataTemplate edited = MetadataManager2.GetMetadata(opened.EncodeJob))
                Assert.AreEqual(0.25, edited.GetMetadataProps()->getProps().XRes);
        }

        [TestMethod]
        public void NitfSecurityAndACommentSetForASegmentOfTwoJobs_AreReadBackFromBoth()
        {
            // Two jobs over the same image with different NITF formats, so one edit must reach
            // both.
            List<MEncodeJob> jobs = new List<MEncodeJob> { NewJob("nitf1", OutputFormatENUM.OutputFormat_NITF).EncodeJob, NewJob("nitf2", OutputFormatENUM.OutputFormat_NITFJP2).EncodeJob };
            using (MetadataManager2 manager = new MetadataManager2(jobs))
            using (new OnModal(form =>
                {
                    if (form is NITFImageCommentsDlg)
                        SetOneComment(form, "flown 2026");
                    else
                    {
                        ((TextBox)Field(form, "EditSCLAS")).Text = "S";
                        ((TextBox)Field(form, "EditSCTLN")).Text = "CTL-7";
                    }
                    ((Button)Field(form, "BtnOK")).PerformClick();
                }))
            {
                manager.Show();
                ComboBox segments = (ComboBox)Field(manager, "ComboImageSegments");
                ImageSegmentObject segment = (ImageSegmentObject)segments.SelectedItem;
                // The first segment is selected by default and is named after the input file.
                Assert.AreEqual("in.png", segment.stName);
                ((Button)Field(manager, "BtnNITFSecurity")).PerformClick();
                ((Button)Field(manager, "BtnNITFComments")).PerformClick();

                Assert.AreEqual(2, manager.Jobs.Count);
                foreach (MEncodeJob job in manager.Jobs)
                {
                    // Security fields are read back per job and per segment, proving the edit was
                    // copied to each job rather than to one shared object.
                    MultiNITFSecurityMetadataParams security = new MultiNITFSecurityMetadataParams(new[] { job }, segment.iImageIndex, segment.iSegmentIndex);
                    Assert.AreEqual("S", security.SCLAS);
                    Assert.AreEqual("CTL-7", security.SCTLN);
                    MNITFImageMetadataParams image = ((MRasterSource)job.DataSource).GetNITFImageMetadata(segment.iImageIndex, segment.iSegmentIndex);
                    Assert.AreEqual(1, image.GetNumComments());
                    Assert.AreEqual("flown 2026", image.GetComment(0));
                }
                // Close is wired to end the manager with OK, as a modal result.
                Assert.AreEqual(DialogResult.OK, ((Button)Field(manager, "BtnClose")).DialogResult);
            }
        }

        [TestMethod]
        public void ACommentForTheSecondSegmentOfATwoPageNitf_IsOnThatSegmentOnly()
        {
            string ntf = Path.Combine(s_dir, "pages.ntf");
            WriteTwoPageTiff(ntf);
            List<MEncodeJob> jobs = new List<MEncodeJob> { NewJob("pages", OutputFormatENUM.OutputFormat_NITF, ntf).EncodeJob };
            using (MetadataManager2 manager = new MetadataManager2(jobs))
            using (new OnModal(form =>
                {
                    SetOneComment(form, "page 2");
                    ((Button)Field(form, "BtnOK")).PerformClick();
                }))
            {
                manager.Show();
                ComboBox segments = (ComboBox)Field(manager, "ComboImageSegments");
                Assert.AreEqual(2, segments.Items.Count);
                // The second segment is picked before the comments button, so the dialog edits
                // segment index 1.
                segments.SelectedIndex = 1;
                ((Button)Field(manager, "BtnNITFComments")).PerformClick();

                MRasterSource source = (MRasterSource)manager.Jobs[0].DataSource;
                Assert.AreEqual("page 2", source.GetNITFImageMetadata(0, 1).GetComment(0));
                // Segment 0 gets no comment, showing the edit stayed on the chosen segment.
                Assert.AreEqual(0, source.GetNITFImageMetadata(0, 0).GetNumComments());
            }
        }

        /// <summary>
        /// The second segment made active as Options > NITF Segments does it, and the job left to
        /// be queried again (JobListWrapper holds WPF types, so the encode log's own query runs
        /// it): the job's image is the second page, and its encode writes that page.
        /// </summary>
        [TestMethod]
        public void TheChosenSegmentOfATwoPageNitf_IsTheJobsImageAndItsOutput()
        {
            string ntf = Path.Combine(s_dir, "chosen.ntf");
            WriteTwoPageTiff(ntf);
            EncodeSettings job = NewJob("chosen", OutputFormatENUM.OutputFormat_GeoTIFF, ntf);
            // Before the change the job reads the first page, 1 pixel wide.
            Assert.AreEqual(1u, job.EncodeJob.RasterSource.InputImageProps.Width);

            MNITFSegment[] segments = job.GetFirstNITFRasterSource().Segments;
            segments[1].Active = true;
            segments[0].Active = false;
            // Clearing this flag is how the encode is made to query the image again and pick up
            // the active segment.
            job.bImagePropsInitialized = false;
            RunningJobState state = new RunningJobState();
            using (LogFileText log = new LogFileText(LogTypeENUM.Encode))
            {
                Assert.IsTrue(log.Initialize());
                // The job's message is shown if the encode does not complete.
                Assert.AreEqual(RunningJobState.StatusType.Completed, Globals.EncodeJob(job, state, log), state.Message);
            }
            Assert.IsTrue(job.bImagePropsInitialized);
            // Width 2 and a white pixel at x = 1 can only come from the second page.
            Assert.AreEqual(2u, job.EncodeJob.RasterSource.OutputImageProps.Width);
            using (Bitmap output = new Bitmap(job.getOutputFile()))
            {
                Assert.AreEqual(new Size(2, 1), output.Size);
                Assert.AreEqual(255, output.GetPixel(1, 0).R);
            }
        }

        [TestMethod]
        public void PublishTakesJpeg2000AndRefusesPngWithItsMessage()
        {
            string jp2 = Path.Combine(s_dir, "image.jp2");
            // The file holds only text, yet is accepted below, so the check does not decode it as
            // an image.
            File.WriteAllText(jp2, "JPEG 2000");
            List<string> messages = new List<string>();
            MethodInfo add = typeof(PublishImagesDlg).GetMethod("AddImageToPublish", BindingFlags.Instance | BindingFlags.NonPublic);
            using (PublishImagesDlg dlg = new PublishImagesDlg())
            using (new OnModal(form =>
                {
                    // The message box's text, as Mono's message box form holds it.
                    messages.Add((string)Field(form, "msgbox_text"));
                    form.Close();
                }))
            {
                Assert.AreEqual(StatusENUM.GX_OK, add.Invoke(dlg, new object[] { jp2 }));
                // The PNG is refused, and its message box is caught and closed by OnModal.
                Assert.AreNotEqual(StatusENUM.GX_OK, add.Invoke(dlg, new object[] { s_image }));

                ListView images = (ListView)Field(dlg, "ListViewImages");
                Assert.AreEqual(1, images.Items.Count);
                Assert.AreEqual(jp2, images.Items[0].Text);
            }
            Assert.AreEqual(1, messages.Count);
            // One message: the unsupported-file string, a blank line, then the refused path.
            Assert.AreEqual(string.Format("{0}\n\n{1}", Strings.GetString("ERROR_PUBLISH_UNSUPPORTED_FILE"), s_image), messages[0]);
        }
    }
}
