using System;
using System.IO;
using Kepler;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace UnitTests
{
    /// <summary>
    /// Kepler's start: the encoding profiles it loads, and the preferences written as XML in
    /// the application-data folder and read back when the program starts, in a scratch folder (Mono
    /// takes it from XDG_CONFIG_HOME).
    /// </summary>
    [TestClass]
    public class KeplerStartTests
    {
        private string m_stOldConfigHome;
        private string m_stConfigHome;

        [TestInitialize]
        public void UseScratchConfigFolder()
        {
            m_stOldConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            m_stConfigHome = Path.Combine(Path.GetTempPath(), "KeplerStartTests" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", m_stConfigHome);
            Globals.ERROR_MESSAGE = "";
        }

        [TestCleanup]
        public void RemoveScratchConfigFolder()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", m_stOldConfigHome);
            if (Directory.Exists(m_stConfigHome))
                Directory.Delete(m_stConfigHome, true);
        }

        /// <summary>
        /// The start's profile loading reads the vendor profiles shipped in etc/profiles beside the
        /// program's folder. Under the test host the program's folder is the host's, so the shipped
        /// profile is put in the folder the start reads from there.
        /// </summary>
        [TestMethod]
        public void StartLoadsTheVendorProfiles()
        {
            string shipped = Path.Combine(Path.GetDirectoryName(typeof(Profiles).Assembly.Location), "..", "etc", "profiles", "lti_npje.xml");
            string placed = Path.Combine(Profiles.GetLTIProfilesFolder(), "lti_npje.xml");
            bool copied = !File.Exists(placed);
            if (copied)
                File.Copy(shipped, placed);
            try
            {
                Globals.PROFILES = new Profiles();
                Globals.PROFILES.LoadProfiles();
                Assert.IsTrue(Globals.PROFILES.IsProfileInList("NPJE"), "lti_npje.xml");
            }
            finally
            {
                if (copied)
                    File.Delete(placed);
            }
        }

        [TestMethod]
        public void SavedPreferencesAreReadBackAtStart()
        {
            var prefs = new Preferences();
            Assert.AreEqual(StatusENUM.GX_OK, prefs.LoadPrefs(), "no file yet: the defaults stand");

            prefs.stTempDir = "/tmp/kepler";
            prefs.iAOILineWidth = 5;
            prefs.setNumThreadsTotal(3);
            prefs.eiJ2KTileParts = TelveLix.J2KTilePartFlags.TILEPART_RESPONSIVE | TelveLix.J2KTilePartFlags.TILEPART_COMPONENT;
            prefs.AddRecentExpressServer("http://127.0.0.1/a");
            prefs.AddRecentExpressServer("http://127.0.0.1/b");
            prefs.AddRecentExpressServer("HTTP://127.0.0.1/A");
            prefs.UserPreferences.UsageMeter = UsageMeterENUM.ECW_Cartridge;
            prefs.getlidarPreferences().CompressionRatio = 20;
            Assert.AreEqual(StatusENUM.GX_OK, prefs.SavePrefs(), Globals.ERROR_MESSAGE);

            var started = new Preferences();
            Assert.AreEqual(StatusENUM.GX_OK, started.LoadPrefs(), Globals.ERROR_MESSAGE);
            Assert.AreEqual("/tmp/kepler", started.stTempDir);
            Assert.AreEqual(5, started.iAOILineWidth);
            Assert.AreEqual(3, started.getNumThreadsTotal());
            Assert.AreEqual((TelveLix.J2KTilePartFlags)5, started.eiJ2KTileParts);
            // The server added again (in other case) moves to the front instead of being listed twice.
            Assert.AreEqual(2, started.GetNumRecentExpressServers());
            Assert.AreEqual("HTTP://127.0.0.1/A", started.GetRecentExpressServer(0));
            Assert.AreEqual("http://127.0.0.1/b", started.GetRecentExpressServer(1));
            Assert.AreEqual(UsageMeterENUM.ECW_Cartridge, started.UserPreferences.UsageMeter);
            Assert.AreEqual(20.0, started.getlidarPreferences().CompressionRatio);
        }

        [TestMethod]
        public void LidarPreferencesReadAgainDropUnsavedChanges()
        {
            var prefs = new Preferences();
            prefs.getlidarPreferences().ViewerBufferSize = 5000;
            Assert.AreEqual(StatusENUM.GX_OK, prefs.SavePrefs(), Globals.ERROR_MESSAGE);

            prefs.getlidarPreferences().ViewerBufferSize = 7;
            Assert.AreEqual(5000, prefs.ReadLidarPreferences().ViewerBufferSize);
            Assert.AreEqual(5000, prefs.getlidarPreferences().ViewerBufferSize);
        }

        [TestMethod]
        public void UnreadablePreferencesFileKeepsTheDefaultsAndTellsWhy()
        {
            string stFile = Preferences.GetPrefsFile();
            Directory.CreateDirectory(Path.GetDirectoryName(stFile));
            File.WriteAllText(stFile, "<Preferences><iAOILineWidth>9");

            var prefs = new Preferences();
            Assert.AreEqual(StatusENUM.GX_ERROR, prefs.LoadPrefs());
            Assert.AreNotEqual("", Globals.ERROR_MESSAGE);
            Assert.AreEqual(2, prefs.iAOILineWidth);
        }
    }
}
