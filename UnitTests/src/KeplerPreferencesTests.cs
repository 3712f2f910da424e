/*
 * Tests, each run in its own scratch folder, cover state kept between sessions and adding files to
 * the job list. The recent project and file menus must survive a save and reload of the
 * preferences, and a text LiDAR job must survive a project save. They also check restore defaults
 * through the main view model, how unreadable files are reported, and how many errors the licence
 * model lists. Before each test, setup points XDG_CONFIG_HOME into the scratch folder and installs
 * fresh global preferences. After each test, cleanup puts both back. MainForm is a stub main
 * window that records the files added and the messages shown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using GeoEngineCLR;
using gxcommon_wpf;
using Kepler;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TelveLix.LidarAppSupport;
using TelveLix.LidarSDK;

namespace UnitTests
{
    /// <summary>
    /// Kepler between sessions and around the job list: the recent projects and files kept
    /// in the preferences, a text LiDAR job kept in a project, preferences set back to their
    /// defaults, files the engine cannot read, and the licence dialog's errors. The preferences
    /// are kept in a scratch folder (Mono takes it from XDG_CONFIG_HOME).
    /// </summary>
    [TestClass]
    public class KeplerPreferencesTests
    {
        private string m_stOldConfigHome;
        private string m_stDir;
        private Preferences m_oldPrefs;

        /// <summary>
        /// This runs before every test, so each test gets its own folder and its own preferences
        /// file.
        /// </summary>
        [TestInitialize]
        public void UseScratchFolders()
        {
            m_stOldConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            m_stDir = Path.Combine(Path.GetTempPath(), "KeplerPreferencesTests" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_stDir);
            // SavePrefs writes under this config folder, and cleanup deletes it together with the
            // scratch folder.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(m_stDir, "config"));
            // The previous global preferences are kept so cleanup can put them back for other
            // tests.
            m_oldPrefs = Globals.PREFS;
            Globals.PREFS = new Preferences();
        }

        [TestCleanup]
        public void RemoveScratchFolders()
        {
            Globals.PREFS = m_oldPrefs;
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", m_stOldConfigHome);
            // The recursive delete removes the scratch inputs, the outputs and the config folder.
            Directory.Delete(m_stDir, true);
        }

        /// <summary>
        /// As the program does: the menus are built at start, entries are added while it runs, the
        /// preferences are saved at exit and read at the next start.
        /// </summary>
        [TestMethod]
        public void RecentProjectsAndFilesAreReadBackByTheNextStart()
        {
            MRUMenu mru = new MRUMenu();
            MenuItem projects = new MenuItem(), files = new MenuItem();
            // Initialize fills the two menu items passed in with the recent-project and
            // recent-file entries.
            mru.Initialize(ref projects, ref files);
            mru.AddRecentProject("/data/a.kpr");
            mru.AddRecentProject("/data/b.kpr");
            mru.AddRecentFile("/data/1.png", true);
            Assert.AreEqual(StatusENUM.GX_OK, Globals.PREFS.SavePrefs(), Globals.ERROR_MESSAGE);

            // A fresh Preferences object loading what was just saved stands in for the next start.
            Globals.PREFS = new Preferences();
            Assert.AreEqual(StatusENUM.GX_OK, Globals.PREFS.LoadPrefs(), Globals.ERROR_MESSAGE);
            MRUMenu next = new MRUMenu();
            MenuItem nextProjects = new MenuItem(), nextFiles = new MenuItem();
            next.Initialize(ref nextProjects, ref nextFiles);

            // There are two project entries, newest first: b.kpr was added last and is listed
            // first.
            Assert.AreEqual(2, nextProjects.MenuItems.Count);
            Assert.AreEqual("/data/b.kpr", nextProjects.MenuItems[0].Text);
            Assert.AreEqual("/data/a.kpr", nextProjects.MenuItems[1].Text);
            Assert.AreEqual(1, nextFiles.MenuItems.Count);
            Assert.AreEqual("/data/1.png", nextFiles.MenuItems[0].Text);
            // The recent-project list itself keeps the same newest-first order as the menu.
            Assert.AreEqual("/data/b.kpr", next.stRecentProjects[0]);
        }

        [TestMethod]
        public void ProjectWithTextLidarJobReopensWithItsMapping()
        {
            string stPoints = Path.Combine(m_stDir, "points.csv");
            // The file has a header line and two points, (1, 2, 3) and (4, 5, 6), each with an id
            // column.
            File.WriteAllText(stPoints, "id,x,y,z\n7,1,2,3\n8,4,5,6\n");
            PointInfo mapping = new PointInfo();
            // Four channels match the four columns, and the id column is mapped to "@Skip".
            mapping.init(4);
            string[] names = { "@Skip", "X", "Y", "Z" };
            for (uint i = 0; i < 4; i++)
                mapping.getChannel(i).init(names[i], DataType.FLOAT64, 32, 0.01);
            EncodeSettings job = new EncodeSettings();
            // The 1 passed here is read back below as HeaderOffset.
            job.EncodeJob.DataSource = MSingleLidarSource.create(stPoints, mapping, 1, false);
            job.EncodeJob.DataSink = job.CreateDefaultSink(OutputFormatENUM.OutputFormat_MG4L);
            job.EncodeJob.JobName = "points";
            job.setOutputFile(Path.Combine(m_stDir, "points.sid"));

            string stProject = Path.Combine(m_stDir, "lidar.xml");
            System.Xml.XmlDocument doc = KeplerProject.CreateProjectDocument();
            KeplerProject.WriteJob(doc, job);
            KeplerProject.WriteProjectDocument(doc, stProject);
            // The reopened job's source must again be a text LiDAR source.
            MTXTLidarSource opened = (MTXTLidarSource)KeplerProject.ReadProjectDocument(stProject)[0].EncodeJob.DataSource;

            Assert.AreEqual(mapping, opened.FieldInfo);
            Assert.AreEqual(1, opened.HeaderOffset);
            // The bounds come from the two points: the x minimum is 1 (of 1 and 4) and the z
            // maximum is 6 (of 3 and 6).
            Bounds bounds = opened.getPointSource().getBounds();
            Assert.AreEqual(1.0, bounds.x.min);
            Assert.AreEqual(6.0, bounds.z.max);
        }

        [TestMethod, TestCategory("WPF")]
        public void RestoreDefaultsSetsThePreferencesBack()
        {
            // Non-default values are set on a display, a path and a LiDAR preference, so the
            // restore must reset all three.
            Globals.PREFS.iAOILineWidth = 9;
            Globals.PREFS.stOutputDir = "/data/out";
            Globals.PREFS.getlidarPreferences().ViewerBufferSize = 5;

            // The view model restores defaults through the stub's Globals_PREFS_RestoreDefaults,
            // which forwards to the program's static methods.
            new MainViewModel(new MainForm(), Globals.PREFS.UserPreferences).RestoreDefaultPreferences();

            // The defaults the restore must produce are 2, an empty string and 1000000.
            Assert.AreEqual(2, Globals.PREFS.iAOILineWidth);
            Assert.AreEqual("", Globals.PREFS.stOutputDir);
            Assert.AreEqual(1000000, Globals.PREFS.getlidarPreferences().ViewerBufferSize);
        }

        [TestMethod, TestCategory("WPF")]
        public void UnreadableFileIsReportedByNameAndTheOthersAdded()
        {
            string stGood = Path.Combine(m_stDir, "good.png");
            using (Bitmap bmp = new Bitmap(2, 2, PixelFormat.Format24bppRgb))
                bmp.Save(stGood, ImageFormat.Png);
            string stDamaged = Path.Combine(m_stDir, "damaged.png");
            // This file is only seven bytes, cut short, under a .png name.
            File.WriteAllBytes(stDamaged, new byte[] { 0x89, 0x50, 0x4E, 0x47, 1, 2, 3 });
            string stRefused = Path.Combine(m_stDir, "image.sid");
            // This file is sixteen zero bytes under a .sid name.
            File.WriteAllBytes(stRefused, new byte[16]);
            MainForm form = new MainForm();

            // The asynchronous add is waited on, so the assertions see its final result.
            new AddFilesViewModel().AddFilesAsync(new[] { stDamaged, stGood, stRefused }, form).Wait();

            // Only the readable file is added, and the two failures produce one message each, in
            // input order.
            CollectionAssert.AreEqual(new[] { stGood }, form.Added);
            Assert.AreEqual(2, form.Messages.Count);
            // The damaged file's message states the format problem and its path. For the refused
            // file, only its path is checked.
            StringAssert.Contains(form.Messages[0], "not a recognized image or point cloud format");
            StringAssert.Contains(form.Messages[0], stDamaged);
            StringAssert.Contains(form.Messages[1], stRefused);
        }

        [TestMethod]
        public void LicenceDialogListsTheRefusalOnce()
        {
            // A first model is built and dropped, so the second shows whether the listed errors
            // accumulate across instances; exactly one must be listed.
            new LicenseModel();
            LicenseModel model = new LicenseModel();
            Assert.IsFalse(model.IsRunningLicenseValid);
            Assert.AreEqual(1, model.Errors.Count);
        }

        /// <summary>
        /// The main window as the WPF parts reach it: files are added as Form1 adds them (null from
        /// the engine is GX_ERROR, with no message of its own), messages are kept, and the
        /// preferences are restored by the program's own static methods.
        /// </summary>
        private class MainForm : IGxMainForm, IGxStaticMethods
        {
            public List<string> Added = new List<string>();
            public List<string> Messages = new List<string>();

            public StatusENUM AddFileToCurrentJobList(string stFile)
            {
                // A null source from the engine becomes GX_ERROR without a message here, so any
                // message comes from the view model.
                if (MDataSource.create(stFile, MDataSource.FileFormat.Unknown) == null)
                    return StatusENUM.GX_ERROR;
                Added.Add(stFile);
                return StatusENUM.GX_OK;
            }

            public DialogResult Globals_ShowMessageBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
            {
                // The text is recorded instead of being shown, and the answer is always OK.
                Messages.Add(text);
                return DialogResult.OK;
            }

            public void Globals_PREFS_RestoreDefaults() { Kepler.StaticMethods.GetSingleton().Globals_PREFS_RestoreDefaults(); }
            /// <summary>
            /// The stub serves as its own static-methods object, so restore defaults reaches the
            /// forwarding method above.
            /// </summary>
            public IGxStaticMethods GetStaticMethods() { return this; }

            /// <summary>
            /// The members below are inert: handlers do nothing, add methods return GX_ERROR,
            /// dialogs return false or GX_CANCELED, and lookups return null, false or IntPtr.Zero.
            /// </summary>
            public void MenuJobOptions_Click(object sender, EventArgs e) { }
            public void MenuCut_Click(object sender, EventArgs e) { }
            public void MenuCopy_Click(object sender, EventArgs e) { }
            public void MenuPaste_Click(object sender, EventArgs e) { }
            public void MenuSelectAll_Click(object sender, EventArgs e) { }
            public void MenuRemove_Click(object sender, EventArgs e) { }
            public void MenuAdvancedOptions_Click(object sender, EventArgs e) { }
            public void MenuMetadata_Click(object sender, EventArgs e) { }
            public void MenuMetadataLidar_Click(object sender, EventArgs e) { }
            public void MenuTileOptions_Click(object sender, EventArgs e) { }
            public void MenuNITFSegments_Click(object sender, EventArgs e) { }
            public void MenuExportSettings_Click(object sender, EventArgs e) { }
            public void Encode(bool bEncodeAll) { }
            public void EncodeJob(QueuedJob job) { }
            public void SetDirty(bool bDirty) { }
            public void RefreshProperties() { }
            public IntPtr GetHandle() { return IntPtr.Zero; }
            public GxJobTreeView GxJobTreeView { get { return null; } }
            public StatusENUM AddFileJobs(IList<string> files) { return StatusENUM.GX_ERROR; }
            public StatusENUM AddMosaicJob(IList<string> files) { return StatusENUM.GX_ERROR; }
            public StatusENUM AddFilesToMosaic(IList<string> files) { return StatusENUM.GX_ERROR; }
            public StatusENUM AddMosaicToJobList(MEncodeJob job, ref string error, OutputFormatENUM format) { return StatusENUM.GX_ERROR; }
            public void UpdateMosaicFromJob(MEncodeJob job) { }
            public void JobListSelectionChanged(MEncodeJob.Type eiJobType) { }
            public void MosaicTileSelectionChanged() { }
            public bool IsSingleMultiSegmentImageSelected() { return false; }
            public bool ShowEncodeOptionsDialog(JobCollection jobs, StartTab tab) { return false; }
            public bool ShowPerBandCompressionDialog(JobCollection jobs) { return false; }
            public StatusENUM ShowLidarEncodeOptionsDialog(ILidarEncodeMultiState lidarMultiState, ILidarTextMultiState textMultiState) { return StatusENUM.GX_CANCELED; }
            public string LastImageFolder { get; set; }
            public int LastAddImageFilterIndex { get; set; }
            public IGxClipboard Globals_GetClipboard() { return null; }
            public IGxJobQueue Globals_GetJobQueue() { return null; }
            public bool Globals_IsJobInQueue(int iJobID) { return false; }
            /// <summary>
            /// The output directory is read from the real global preferences.
            /// </summary>
            public string Globals_PREFS_GetStOutputDir() { return Globals.PREFS.stOutputDir; }
            public void KU_AddTileToMosaic(IGxEncodeSettings settings, TileNode tile) { }
            public void KU_ReplaceTilesInMosaic(IGxEncodeSettings settings, TileNode[] tiles) { }
        }
    }
}
