using System.Drawing;
using System.Windows.Forms;
using gxcommon_wpf;

namespace Kepler
{
    /// <summary>
    /// The program's shared objects and the services that reach the main window from anywhere,
    /// including worker threads. Program creates the preferences, profiles and recent-files menu
    /// before the main window; the main window's Load creates the job queue.
    /// </summary>
    public static partial class Globals
    {
        public static Preferences PREFS;
        public static JobQueue JOBQUEUE;
        public static MRUMenu MRUMENU;
        public static Profiles PROFILES;

        /// <summary>
        /// Detail about the last failure, appended to the next error message shown and then
        /// cleared.
        /// </summary>
        public static string ERROR_MESSAGE = "";

        /// <summary>
        /// Held as a plain Form, so that using Globals does not load the main window's type.
        /// </summary>
        private static Form m_mainForm;

        public static void SetForm1(Form1 form)
        {
            m_mainForm = form;
        }

        public static Form1 GetForm1()
        {
            return (Form1)m_mainForm;
        }

        /// <summary>
        /// True when the caller is not on the main window's thread and must marshal to it.
        /// </summary>
        public static bool Form1RequiresInvoke()
        {
            Form mainForm = m_mainForm;
            return mainForm != null && mainForm.InvokeRequired;
        }

        /// <summary>
        /// Repaints the main window, e.g. once a dialog over it has closed.
        /// </summary>
        public static void RefreshForm1()
        {
            Form mainForm = m_mainForm;
            if (mainForm != null)
                mainForm.Refresh();
        }

        /// <summary>
        /// Shows the message in the main window's status bar; without a main window it goes
        /// nowhere.
        /// </summary>
        public static void SetStatusMessage(string stMsg)
        {
            if (m_mainForm != null)
                GetForm1().SetStatusMessage(stMsg);
        }

        public static void LoadProject(string stProject)
        {
            GetForm1().LoadProject(stProject);
        }

        /// <summary>
        /// The program's icon, for dialogs to show in their title bars: the main window's.
        /// </summary>
        public static Icon GetIcon()
        {
            Form mainForm = m_mainForm;
            return (mainForm != null) ? mainForm.Icon : null;
        }

        /// <summary>
        /// Any detail left in ERROR_MESSAGE is appended after a blank line and then cleared, so it
        /// is attached to exactly one message box.
        /// </summary>
        public static void ShowErrorMessage(string stMsg)
        {
            string stFullMsg = stMsg;

            if (ERROR_MESSAGE.Length > 0)
                stFullMsg = stMsg + "\n\n" + ERROR_MESSAGE;

            ShowMessageBox(stFullMsg, Strings.GetString("MSGBOX_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            ERROR_MESSAGE = "";
        }

        /// <summary>
        /// Calls from other threads wait on the main window's thread for the user's answer; the box
        /// is owned by the main window while it is shown.
        /// </summary>
        public static DialogResult ShowMessageBox(string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            Form mainForm = m_mainForm;

            if (mainForm != null && mainForm.InvokeRequired)
            {
                var callback = new ShowMessageBoxCallback(ShowMessageBox);
                return (DialogResult)mainForm.Invoke(callback, new object[] { message, title, buttons, icon });
            }

            if (mainForm != null && mainForm.Visible)
                return MessageBox.Show(mainForm, message, title, buttons, icon);

            return MessageBox.Show(message, title, buttons, icon);
        }

        /// <summary>
        /// Lists every dynamic range choice by its display name, in the order of their values, so
        /// Module1.SelectDynamicRangeItem can select a stored value.
        /// </summary>
        public static void FillDynamicRangeComboBox(ComboBox combo)
        {
            if (combo == null)
                return;

            combo.Items.Clear();
            foreach (int iDynamicRange in new int[] { 0, 1, 3, 5, 7, 9, 11 })
                combo.Items.Add(Module1.GetDynamicRangeName(iDynamicRange));
        }
    }
}
