using System;
using System.Windows.Forms;

namespace Kepler
{
    public static class Program
    {
        /// <summary>
        /// Reads the preferences, loads the encoding profiles and creates the recent-files menu,
        /// which the main window uses from its Load on, then runs the main window.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Globals.PREFS = new Preferences();
            if (Globals.PREFS.LoadPrefs() != StatusENUM.GX_OK)
                Globals.ShowErrorMessage("The preferences could not be read; the defaults are used.");

            Globals.PROFILES = new Profiles();
            Globals.PROFILES.LoadProfiles();

            Globals.MRUMENU = new MRUMenu();

            Form1 mainForm = new Form1();
            Globals.SetForm1(mainForm);
            Application.Run(mainForm);
        }
    }
}
