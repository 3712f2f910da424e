/*
 * Runs Kepler's encode, pre-encode checks, metadata templates and image-server publishing end to
 * end. Class setup makes a unique temporary tree with root/cat/sub, writes a 16 by 8 input image
 * and installs fresh Preferences. It then starts ImageServer.exe's Main on a background thread,
 * serving root on a free loopback port. Tests build jobs through NewJob. Any test whose code opens
 * modal forms wraps it in CloseDialogs, which closes them from Application.Idle so the calls
 * return. Static limits in Globals that a test changes are restored in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GeoEngineCLR;
using Kepler;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using NativeEngine;

namespace UnitTests
{
    /// <summary>
    /// Kepler: encoding a queued job, the checks before encoding, metadata templates, and
    /// browsing and publishing to the image-server stand-in. Message boxes are closed as they open.
    /// </summary>
    [TestClass]
    public class KeplerEncodePublishTests
    {
        private static string s_dir;
        private static string s_image;
        private static string s_server;

        [ClassInitialize]
        public static void Init(TestContext context)
        {
            // A fresh GUID per run keeps runs from sharing files. The root/cat/sub folders match
            // the catalog "cat" and folder "/sub" used by Target and the browser test.
            s_dir = Path.Combine(Path.GetTempPath(), "kepler_encode_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(s_dir, "root", "cat", "sub"));
            s_image = Path.Combine(s_dir, "in.png");
            // Saved without a format argument, so System.Drawing writes it as PNG. Its 16 by 8
            // size is checked again on the encode output.
            using (Bitmap bmp = new Bitmap(16, 8))
                bmp.Save(s_image);
            // Replaces the shared static preferences for every test in this process.
            Globals.PREFS = new Preferences();

            // The image-server stand-in runs on a free port of 127.0.0.1, serving root/.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            // Port 0 lets the system pick a free port. The listener is stopped so the server can
            // bind the same port.
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // Main is found by reflection as a non-public static method of ImageServer.exe, loaded
            // from the test assembly's own folder.
            MethodInfo main = Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(typeof(KeplerEncodePublishTests).Assembly.Location), "ImageServer.exe"))
                .GetType("ImageServer.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
            // A background thread, so the server does not keep the test process alive after the
            // run.
            new Thread(() => main.Invoke(null, new object[] { new[] { "--port", port.ToString(), "--root", Path.Combine(s_dir, "root") } })) { IsBackground = true }.Start();
            s_server = "127.0.0.1:" + port;
            // The only wait given the server to start listening before a test connects.
            Thread.Sleep(500);
        }

        /// <summary>
        /// Builds a job reading s_image, with its format detected, writing the given format to
        /// name.tif in s_dir. Its job ID is assigned after the output is set.
        /// </summary>
        private static EncodeSettings NewJob(string name, OutputFormatENUM format)
        {
            EncodeSettings settings = new EncodeSettings();
            settings.EncodeJob.DataSource = MDataSource.create(s_image, MDataSource.FileFormat.Unknown);
            MEncodeProps props = MEncodeProps.create();
            props.OutputFormat = format;
            settings.EncodeJob.DataSink = props;
            settings.EncodeJob.JobName = name;
            settings.setOutputFile(Path.Combine(s_dir, name + ".tif"));
            settings.AssignJobID();
            return settings;
        }

        /// <summary>Closes each modal window (message boxes, dialogs) as it opens and counts them.</summary>
        private sealed class CloseDialogs : IDisposable
        {
            /// <summary>
            /// Counts one per form closed. Tests assert on it after their checks.
            /// </summary>
            public int Closed;

            /// <summary>
            /// Hooked on construction and unhooked in Dispose. Application.Idle is static, so a
            /// missed Dispose would leave the handler running for later tests.
            /// </summary>
            public CloseDialogs() { Application.Idle += OnIdle; }

            private void OnIdle(object sender, EventArgs e)
            {
                foreach (Form form in Application.OpenForms)
                {
                    // Closing a modal form that has no result set returns Cancel to whoever showed
                    // it.
                    if (form.Modal)
                    {
                        form.Close();
                        Closed++;
                        // Returns after one close, so the OpenForms collection, which Close
                        // changes, is never enumerated after a change. Further forms close on
                        // later Idle events.
                        return;
                    }
                }
            }

            public void Dispose() { Application.Idle -= OnIdle; }
        }

        /// <summary>
        /// The job's output is written from its input and logged; a job that names no output
        /// fails, and the log tells why.
        /// </summary>
        [TestMethod]
        public void EncodeWritesTheOutputAndTheSessionLog()
        {
            EncodeSettings job = NewJob("encoded", OutputFormatENUM.OutputFormat_GeoTIFF);
            EncodeSettings failing = NewJob("failing", OutputFormatENUM.OutputFormat_GeoTIFF);
            // A null output file is what makes this job fail.
            failing.setOutputFile(null);
            RunningJobState state = new RunningJobState(), failed = new RunningJobState();
            string session;
            using (LogFileText log = new LogFileText(LogTypeENUM.Encode))
            {
                Assert.IsTrue(log.Initialize());
                // State.Message is passed as the assertion message, so a failure shows the
                // engine's reason.
                Assert.AreEqual(RunningJobState.StatusType.Completed, Globals.EncodeJob(job, state, log), state.Message);
                Assert.AreEqual(RunningJobState.StatusType.Failed, Globals.EncodeJob(failing, failed, log));
                // The path is read before the log is disposed at the end of the using block.
                session = log.GetSessionLogFilePath();
            }
            Assert.AreEqual(1.0, state.Progress);
            // Image.FromFile keeps the file open until disposed, hence the using.
            using (Image output = Image.FromFile(job.getOutputFile()))
                Assert.AreEqual(new Size(16, 8), output.Size);
            string text = File.ReadAllText(session);
            StringAssert.Contains(text, "encoded");
            StringAssert.Contains(text, job.getOutputFile());
            // The failed job's message must appear in the same session log as the successful job.
            StringAssert.Contains(text, failed.Message);
        }

        /// <summary>
        /// The user cancels once the encode has begun (at its first progress): the job ends
        /// cancelled, before its end, with no output file.
        /// </summary>
        [TestMethod]
        public void CancelledJobLeavesNoOutput()
        {
            EncodeSettings job = NewJob("cancelled", OutputFormatENUM.OutputFormat_GeoTIFF);
            RunningJobState state = new RunningJobState();
            state.PropertyChanged += (sender, e) =>
            {
                // Cancels at the first progress report above zero, so the encode has begun when
                // the cancel is set.
                if (e.PropertyName == "Progress" && state.Progress > 0)
                    state.Cancel = true;
            };

            // No log is passed here, and the encode still runs and reports Canceled.
            Assert.AreEqual(RunningJobState.StatusType.Canceled, Globals.EncodeJob(job, state, null));
            // Progress stops strictly between 0 and 1, so the job ended before completing.
            Assert.IsTrue(state.Progress > 0 && state.Progress < 1);
            Assert.IsFalse(File.Exists(job.getOutputFile()));
        }

        [TestMethod]
        public void ChecksBeforeEncodingApplyTheirLimits()
        {
            List<IGxEncodeSettings> jobs = new List<IGxEncodeSettings> { NewJob("checked", OutputFormatENUM.OutputFormat_NITF) };
            // Both static limits are saved, then set to 100 bytes so this small job exceeds both.
            // The finally block restores them.
            long nitf = Globals.lNITF_MAX_SEGMENT_SIZE, mg2 = Globals.lMG2_MAX_OUTPUT_SIZE;
            Globals.lNITF_MAX_SEGMENT_SIZE = Globals.lMG2_MAX_OUTPUT_SIZE = 100;
            try
            {
                using (CloseDialogs dialogs = new CloseDialogs())
                {
                    // Over the segment limit an uncompressed NITF job goes on as NITF C8.
                    Assert.IsTrue(Globals.CheckNITFSegmentSize(jobs));
                    // Passing the segment check changes the job's format to NITFJP2.
                    Assert.AreEqual(TelveLix.EncodeProps.OutputFormatENUM.OutputFormat_NITFJP2, ((EncodeSettings)jobs[0]).getOutputFormat());

                    ((MEncodeProps)((EncodeSettings)jobs[0]).EncodeJob.DataSink).OutputFormat = OutputFormatENUM.OutputFormat_MG2;
                    // The same job, switched to MG2, now fails the output-size check.
                    Assert.IsFalse(Globals.CheckMG2OutputSize(jobs));

                    // The licence stand-in refuses: no cartridge units, nothing is encoded.
                    Assert.IsFalse(Globals.CheckForAvailableUnits(jobs, null, new DataCartridge()));
                    // Three modal forms closed in total across the three checks.
                    Assert.AreEqual(3, dialogs.Closed);
                }
            }
            finally
            {
                Globals.lNITF_MAX_SEGMENT_SIZE = nitf;
                Globals.lMG2_MAX_OUTPUT_SIZE = mg2;
            }
        }

        [TestMethod]
        public unsafe void TemplateIsSavedReadBackAndAppliedToTwoJobs()
        {
            string file = Path.Combine(s_dir, "template.xml");
            // Filled in by the template calls and shown as the assertion message when one fails.
            string error = "";
            using (MetadataTemplate template = new MetadataTemplate())
            {
                MetadataPropsState props = template.GetOrCreateMetadataProps()->getProps();
                // The ampersand must survive saving to XML and reading back unchanged.
                props.UserTags.Add(new KeyValuePair<string, string>("Owner", "A & B"));
                props.XRes = 0.5;
                template.SetDisplayName("Survey");
                Assert.AreEqual(StatusENUM.GX_OK, template.SaveMetadataTemplate(file, ref error), error);
            }

            using (MetadataTemplate read = new MetadataTemplate())
            {
                Assert.AreEqual(StatusENUM.GX_OK, read.LoadMetadataTemplate(file, ref error), error);
                Assert.AreEqual("Survey", read.GetDisplayName());
                MetadataPropsState props = read.GetMetadataProps()->getProps();
                Assert.AreEqual("A & B", props.UserTags[0].Value);
                Assert.AreEqual(0.5, props.XRes);
                // Values never set read back as NaN and null.
                Assert.IsTrue(double.IsNaN(props.YRes) && props.Wkt == null);

                EncodeSettings first = NewJob("meta1", OutputFormatENUM.OutputFormat_MG4R);
                EncodeSettings second = NewJob("meta2", OutputFormatENUM.OutputFormat_MG4R);
                foreach (EncodeSettings job in new[] { first, second })
                {
                    // The same template's properties are applied to each of two jobs. Each job's
                    // metadata must then show the user tag.
                    MetadataManager2.ApplyMetadata(job.EncodeJob, read.GetMetadataProps());
                    using (MetadataTemplate applied = MetadataManager2.GetMetadata(job.EncodeJob))
                        Assert.AreEqual("Owner", applied.GetMetadataProps()->getProps().UserTags[0].Key);
                }
            }
        }

        /// <summary>
        /// Builds the native publish target from a managed state naming the server, catalog "cat"
        /// and folder "/sub".
        /// </summary>
        private static unsafe TelveLix.ExpressServerParams* Target(string server)
        {
            return (TelveLix.ExpressServerParams*)NativeHeap.Attach(NativeHeap.Allocate(152),
                new ExpressServerParamsState { Server = server, Catalog = "cat", Folder = "/sub" });
        }

        [TestMethod]
        public unsafe void PublishLandsTheFileInTheServersFolderOrReportsWhy()
        {
            string file = Path.Combine(s_dir, "image.sid");
            File.WriteAllText(file, "not really MrSID");
            string error = "";

            // Publishing to the running server must put the file in root/cat/sub, matching the
            // target's catalog and folder.
            using (ExpressServerGUIPublisherWrapper publisher = new ExpressServerGUIPublisherWrapper(Target(s_server), null, 0, 0))
                Assert.IsTrue(publisher.Publish(file, null, ref error), error);
            Assert.IsTrue(File.Exists(Path.Combine(s_dir, "root", "cat", "sub", "image.sid")));

            // An empty server name makes Publish return false and sets the error to the localized
            // "not set" message.
            using (ExpressServerGUIPublisherWrapper publisher = new ExpressServerGUIPublisherWrapper(Target(""), null, 0, 0))
                Assert.IsFalse(publisher.Publish(file, null, ref error));
            Assert.AreEqual(Strings.GetString("ERROR_EXPRESSSERVER_SERVER_NOT_SET"), error);
        }

        [TestMethod]
        public void BrowserListsTheServersCatalogsAndReportsAWrongName()
        {
            // The browser exposes its controls and handlers only privately, so they are reached by
            // reflection.
            BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
            using (CloseDialogs dialogs = new CloseDialogs())
            using (ExpressServerBrowser browser = new ExpressServerBrowser(new SelectionProperties(), null, true, false))
            {
                ComboBox combo = (ComboBox)typeof(ExpressServerBrowser).GetField("m_ComboServerLocation", flags).GetValue(browser);
                TreeView tree = (TreeView)typeof(ExpressServerBrowser).GetField("m_TreeViewCatalogs", flags).GetValue(browser);
                MethodInfo connect = typeof(ExpressServerBrowser).GetMethod("BtnConnect_Click", flags);
                browser.Show();

                // Nothing listens on port 1, so connecting shows one modal form, which is closed,
                // and the catalog tree stays empty.
                combo.Text = "127.0.0.1:1";
                connect.Invoke(browser, new object[] { null, null });
                Assert.AreEqual(1, dialogs.Closed);
                Assert.AreEqual(0, tree.Nodes.Count);

                // A full URL with scheme and trailing slash is accepted and lists the catalog
                // "cat".
                combo.Text = "http://" + s_server + "/";
                connect.Invoke(browser, new object[] { null, null });
                Assert.AreEqual("cat", tree.Nodes[0].Text);
                // Calling the before-expand handler loads the children of "cat", which gives
                // "sub".
                typeof(ExpressServerBrowser).GetMethod("eTreeViewBeforeExpand", flags).Invoke(browser,
                    new object[] { tree, new TreeViewCancelEventArgs(tree.Nodes[0], false, TreeViewAction.Expand) });
                Assert.AreEqual("sub", tree.Nodes[0].Nodes[0].Text);
            }
        }
    }
}
