/*
 * Tests how encode options, encoding profiles and JPEG 2000 preferences are set through the
 * program's dialogs and read back. They cover an option written to two jobs, a profile saved and
 * loaded or exported from a job, a preference saved and reloaded, a codeblock width being refused,
 * and per-band ratios under a comma culture. Private controls and handlers are reached by
 * reflection. Show runs a dialog modally, runs the test's steps from its Shown event, and closes
 * any other window, such as a message box, on a timer. The class setup makes a fixed temp folder
 * with a 256x128 RGB image and installs fresh global preferences.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GeoEngineCLR;
using Kepler;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace UnitTests
{
    /// <summary>
    /// How jobs encode: encode options of several jobs, encoding profiles, JPEG 2000
    /// preferences, and the dialogs refusing values. The dialogs are driven through their own
    /// handlers without being shown (run under xvfb-run).
    /// </summary>
    [TestClass]
    public class KeplerOptionsTests
    {
        private static string s_folder;
        private static string s_image;

        [ClassInitialize]
        public static void Setup(TestContext context)
        {
            // The folder name is fixed, so files from earlier runs may remain. CreateDirectory
            // does not fail if the folder already exists.
            s_folder = Path.Combine(Path.GetTempPath(), "KeplerOptionsTests");
            Directory.CreateDirectory(s_folder);
            s_image = Path.Combine(s_folder, "rgb.png");
            using (Bitmap bmp = new Bitmap(256, 128, PixelFormat.Format24bppRgb))
                bmp.Save(s_image, ImageFormat.Png);
            Globals.PREFS = new Preferences();
        }

        /// <summary>
        /// The cast throws if the field is of another type, and a field name that does not exist
        /// ends in a NullReferenceException.
        /// </summary>
        private static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        private static object Call(object o, string name, params object[] args)
        {
            return o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, args);
        }

        /// <summary>
        /// The handler is called with a null sender and EventArgs.Empty, in place of a real click.
        /// </summary>
        private static void Click(object dialog, string handler)
        {
            Call(dialog, handler, null, EventArgs.Empty);
        }

        /// <summary>
        /// Shows the dialog and, once it is up, lets the user's part run; message boxes it opens
        /// are closed, and so is the dialog if it stays open.
        /// </summary>
        private static DialogResult Show(Form dialog, Action user)
        {
            // The result stays None when the dialog's handlers never set DialogResult;
            // CodeblockSizeRefused relies on this to detect a refusal.
            DialogResult result = DialogResult.None;
            // This WinForms timer ticks on the UI thread every 200 ms, and it only starts once the
            // dialog is shown.
            using (Timer timer = new Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    // A snapshot is taken because closing forms changes OpenForms while it is
                    // being enumerated.
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f != dialog).ToArray())
                        form.Close();
                };
                dialog.Shown += (s, e) =>
                {
                    // The timer is started before the user steps run, because a step may open a
                    // modal message box that blocks. The timer closes that box so the step can
                    // return.
                    timer.Start();
                    user();
                    // The result is read before Close, because closing a modal form by Close sets
                    // its DialogResult to Cancel.
                    result = dialog.DialogResult;
                    dialog.Close();
                };
                // This blocks until the dialog closes, and the Shown handler runs inside this
                // call.
                dialog.ShowDialog();
            }
            return result;
        }

        private static MEncodeJob NewJpeg2000Job()
        {
            return NewJpeg2000Settings().EncodeJob;
        }

        private static EncodeSettings NewJpeg2000Settings()
        {
            EncodeSettings settings = new EncodeSettings();
            settings.EncodeJob.DataSource = MDataSource.create(s_image, MDataSource.GuessFormat(s_image));
            MEncodeProps props = MEncodeProps.create();
            props.OutputFormat = OutputFormatENUM.JPEG2000;
            settings.EncodeJob.DataSink = props;
            // The job name "rgb" becomes the display name of the profile exported in
            // ProfileSavedAndLoaded.
            settings.EncodeJob.JobName = "rgb";
            return settings;
        }

        /// <summary>
        /// A new dialog is built over the given jobs without being shown, and the test reads the
        /// value its constructor put into the quality-layers box.
        /// </summary>
        private static string QualityLayersShown(IList<MEncodeJob> jobs)
        {
            using (EncodeOptionsDlg dlg = new EncodeOptionsDlg(jobs, gxcommon_wpf.StartTab.ADVANCED_OPTIONS_TAB))
                return Field<TextBox>(dlg, "EditJ2KQualityLayers").Text;
        }

        [TestMethod]
        [TestCategory("WPF")] // EncodeOptionsDlg reads the jobs through JobListWrapper, which holds the WPF job tree.
        public void EncodeOptionSetForTwoJobsIsReadBackFromBoth()
        {
            List<MEncodeJob> jobs = new List<MEncodeJob> { NewJpeg2000Job(), NewJpeg2000Job() };
            using (EncodeOptionsDlg dlg = new EncodeOptionsDlg(jobs, gxcommon_wpf.StartTab.ADVANCED_OPTIONS_TAB))
            {
                // The value is typed before the dialog opens, and Show then clicks OK.
                Field<TextBox>(dlg, "EditJ2KQualityLayers").Text = "12";
                Assert.AreEqual(DialogResult.OK, Show(dlg, () => Click(dlg, "BtnOK_Click")));
                // The test continues with the job list the dialog hands back after OK.
                jobs = dlg.Jobs;
            }
            // Each job is opened on its own, so the value shown cannot come from the other job.
            Assert.AreEqual("12", QualityLayersShown(new[] { jobs[0] }));
            Assert.AreEqual("12", QualityLayersShown(new[] { jobs[1] }));
        }

        /// <summary>
        /// A profile saved from the profile dialog, and a job's settings exported as a profile,
        /// load again with their names and values (applying one to a job needs WPF, see below).
        /// </summary>
        [TestMethod]
        public unsafe void ProfileSavedAndLoaded()
        {
            // A value of "19" was stored under J2KQualityLayers by SaveAndLoadProfile.
            Assert.AreEqual("19", SaveAndLoadProfile().pProfile->getProfile().Values["J2KQualityLayers"]);

            EncodeSettings job = NewJpeg2000Settings();
            string stFile = Path.Combine(s_folder, "exported" + Profiles.stPROFILEEXT);
            // Globals.ERROR_MESSAGE is used as the failure text if the write fails.
            Assert.IsTrue(Globals.WriteJobSettings(job, stFile), Globals.ERROR_MESSAGE);
            using (ProfileObject exported = Globals.PROFILES.LoadProfileFile(stFile))
            {
                Assert.AreEqual("rgb", exported.stDisplayName);
                Assert.AreEqual(job.getOutputFormat(), exported.pProfile->getProfile().OutputFormat);
            }
        }

        [TestMethod]
        [TestCategory("WPF")]
        public void ProfileAppliedToJob()
        {
            ProfileObject loaded = SaveAndLoadProfile();
            List<MEncodeJob> jobs = new List<MEncodeJob> { NewJpeg2000Job() };
            using (EncodeOptionsDlg dlg = new EncodeOptionsDlg(jobs, gxcommon_wpf.StartTab.ADVANCED_OPTIONS_TAB))
            {
                // The arguments are the loaded profile and the dialog's own private settings and
                // selection, so the copy lands in the settings that OK later applies.
                object[] args = { loaded, Field<EncodeSettings>(dlg, "m_settings"), Field<SelectionProperties>(dlg, "m_selection") };
                // As the profile manager's OK does.
                Call(dlg, "CopyProfileToSettings", args);
                // Refreshing the advanced tab puts the copied values into its controls before
                // BtnOK_Click reads them back.
                Call(dlg, "RefreshJP2AdvancedTab");
                Show(dlg, () => Click(dlg, "BtnOK_Click"));
                jobs = dlg.Jobs;
            }
            using (EncodeOptionsDlg dlg = new EncodeOptionsDlg(jobs, gxcommon_wpf.StartTab.ADVANCED_OPTIONS_TAB))
            {
                Assert.AreEqual("19", Field<TextBox>(dlg, "EditJ2KQualityLayers").Text);
                Assert.AreEqual("Fine", Field<Label>(dlg, "LabelProfileName").Text);
            }
        }

        private static unsafe ProfileObject SaveAndLoadProfile()
        {
            string stFile = Path.Combine(s_folder, "fine.xml");
            // A fresh Profiles object replaces the global, so profiles loaded by earlier tests
            // cannot affect the load below.
            Globals.PROFILES = new Profiles();
            using (ProfileObject profile = new ProfileObject())
            {
                // The output format and two values are written into the profile's native state
                // before the save dialog writes it out.
                NativeEngine.ProfileState state = profile.pProfile->getProfile();
                state.OutputFormat = TelveLix.EncodeProps.OutputFormatENUM.JPEG2000;
                state.Values["J2KQualityLayers"] = "19";
                state.Values["J2KProgressionOrder"] = "LRCP";
                using (SaveProfileDlg save = new SaveProfileDlg(profile, null))
                {
                    Field<TextBox>(save, "EditName").Text = "Fine";
                    // The file is named fine.xml rather than using the profile extension. The load
                    // below reads that exact path.
                    Field<TextBox>(save, "EditOutput").Text = stFile;
                    Assert.AreEqual(DialogResult.OK, Show(save, () => Click(save, "BtnOK_Click")));
                }
            }
            // The loaded profile is returned undisposed, so the caller owns it.
            ProfileObject loaded = Globals.PROFILES.LoadProfileFile(stFile);
            Assert.AreEqual("Fine", loaded.stDisplayName);
            return loaded;
        }

        /// <summary>
        /// A JPEG 2000 preference edited in its dialog is taken over as the preferences dialog does
        /// (keeping the program's own LiDAR and user preferences), saved as the main window does,
        /// and shown again once read back at start.
        /// </summary>
        [TestMethod]
        public void PreferenceSavedAndReadBack()
        {
            // XDG_CONFIG_HOME is pointed at a new folder so SavePrefs and LoadPrefs use a scratch
            // location. The finally block restores the old value and deletes the folder.
            string stOldConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            string stConfigHome = Path.Combine(s_folder, "config" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", stConfigHome);
            try
            {
                Preferences prefs = Globals.PREFS;
                // The LiDAR and user preference objects are taken before the copy, so AreSame can
                // prove that the very same objects remain afterwards.
                var lidar = prefs.getlidarPreferences();
                var user = prefs.UserPreferences;
                using (PrefsJ2KAdvancedDlg dlg = new PrefsJ2KAdvancedDlg(Globals.PREFS))
                {
                    Show(dlg, () =>
                    {
                        Field<TextBox>(dlg, "EditJ2KQualityLayers").Text = "25";
                        Click(dlg, "BtnOK_Click");
                    });
                    // IsDirty must report the edit made in the dialog.
                    Assert.IsTrue(dlg.IsDirty());
                    dlg.GetSettings().CopyTo(ref prefs);
                }
                Assert.AreSame(lidar, Globals.PREFS.getlidarPreferences());
                Assert.AreSame(user, Globals.PREFS.UserPreferences);
                Assert.AreEqual(StatusENUM.GX_OK, Globals.PREFS.SavePrefs(), Globals.ERROR_MESSAGE);

                // A fresh Preferences object that loads from the scratch folder stands in for the
                // next start of the program.
                Preferences started = new Preferences();
                Assert.AreEqual(StatusENUM.GX_OK, started.LoadPrefs(), Globals.ERROR_MESSAGE);
                string shown = null;
                using (PrefsJ2KAdvancedDlg dlg = new PrefsJ2KAdvancedDlg(started))
                    Show(dlg, () => shown = Field<TextBox>(dlg, "EditJ2KQualityLayers").Text);
                Assert.AreEqual("25", shown);
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", stOldConfigHome);
                if (Directory.Exists(stConfigHome))
                    Directory.Delete(stConfigHome, true);
            }
        }

        /// <summary>
        /// A codeblock side that is no power of two is refused, and the preferences keep theirs.
        /// </summary>
        [TestMethod]
        public void CodeblockSizeRefused()
        {
            using (PrefsJ2KAdvancedDlg dlg = new PrefsJ2KAdvancedDlg(Globals.PREFS))
            {
                DialogResult result = Show(dlg, () =>
                {
                    // 100 is not a power of two; its nearest powers are 64 and 128.
                    Field<TextBox>(dlg, "EditJ2KCodeblockWidth").Text = "100";
                    Click(dlg, "BtnOK_Click");
                });
                // None means the OK handler set no result, so the dialog refused the value. The
                // timer closes any message box the handler opened.
                Assert.AreEqual(DialogResult.None, result);
                // The dialog's settings must still hold the width taken from the preferences.
                Assert.AreEqual(Globals.PREFS.iJ2KCodeblockWidth, dlg.GetSettings().iJ2KCodeblockWidth);
            }
        }

        /// <summary>
        /// Per-band ratios are written and read with a decimal point whatever the user's culture.
        /// </summary>
        [TestMethod]
        public void PerBandRatiosReadBackUnderACommaCulture()
        {
            System.Globalization.CultureInfo saved = System.Threading.Thread.CurrentThread.CurrentCulture;
            // The de-DE culture formats 12.5 as "12,5", so a serializer that used the current
            // culture would fail here.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                string pbCR = null;
                PerBandObject.Serialize(new[] { new PerBandObject(0, 12.5f, false, false), new PerBandObject(1, 12.5f, false, false) }, ref pbCR);
                Assert.AreEqual("1:2@12.5", pbCR);
                PerBandObject[] read = null;
                // The band list {0, 1} is given to Deserialize, and band 1 must get back 12.5.
                PerBandObject.Deserialize(new[] { 0, 1 }, pbCR, false, ref read);
                Assert.AreEqual(12.5f, read[1].fEncodeRatio);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = saved;
            }
        }
    }
}
