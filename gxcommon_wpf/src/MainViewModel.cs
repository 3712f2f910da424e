using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Xml.Linq;
using GeoEngineCLR;
using gxcommon_wpf.Annotations;
using Kepler;

namespace gxcommon_wpf
{
    /// <summary>
    /// The main window's WPF state: the selected jobs, the shown page, the encode queue, the recent
    /// projections, the data cartridge and the licence the user applies.
    /// </summary>
    public class MainViewModel : INotifyPropertyChanged
    {
        private JobCollection _jobCollection;
        private object _selectedTab;
        private JobQueue _jobQueue;
        private DataCartridge _dataCartridge;

        public MainViewModel(IGxMainForm mainForm, UserPreferences userPreferences)
        {
            MainForm = mainForm;
            UserPreferences = userPreferences;
            SavedProjections = new SavedProjections();
            _dataCartridge = new DataCartridge();
        }

        public IGxMainForm MainForm { get; }

        public UserPreferences UserPreferences { get; set; }

        public SavedProjections SavedProjections { get; }

        /// <summary>The queue shown on the job progress page; the main panel creates it.</summary>
        public JobQueue JobQueue
        {
            get => _jobQueue;
            set
            {
                _jobQueue = value;
                Notify();
            }
        }

        /// <summary>The selected jobs, set by the main form whenever the selection is refreshed.</summary>
        public JobCollection JobCollection
        {
            get => _jobCollection;
            set
            {
                _jobCollection = value;
                Notify();
            }
        }

        /// <summary>The page shown in the main panel.</summary>
        public object SelectedTab
        {
            get => _selectedTab;
            set
            {
                if (Equals(_selectedTab, value)) return;
                _selectedTab = value;
                Notify();
            }
        }

        public DataCartridge DataCartridge => _dataCartridge;

        /// <summary>The cartridge server of the licence last applied.</summary>
        public string CartridgeServer { get; set; }

        /// <summary>
        /// Selects the given jobs in the job tree and opens their options.
        /// </summary>
        public void SelectNodesAndOpenProperties(IEnumerable<EncodeSettingsNode> nodes)
        {
            var selection = nodes.ToList();
            if (selection.Count == 0) return;
            MainForm.GxJobTreeView.SetSelection(selection);
            MainForm.MenuJobOptions_Click(this, EventArgs.Empty);
        }

        /// <summary>
        /// True when the queue is empty, or when the user agrees to cancel its jobs, which are then
        /// cancelled.
        /// </summary>
        public bool PromptCancelRunningJobs(string message)
        {
            if (JobQueue == null || JobQueue.IsEmpty())
            {
                return true;
            }
            if (MessageBox.Show(message, Strings.GetString("MSGBOX_TITLE"), MessageBoxButton.YesNo,
                    MessageBoxImage.Warning) != MessageBoxResult.Yes)
            {
                return false;
            }
            JobQueue.CancelAllJobs();
            return true;
        }

        /// <summary>Asks whether the changed project is saved first (Yes, No or Cancel).</summary>
        public MessageBoxResult ShowSaveProjectPrompt()
        {
            return MessageBox.Show("Do you want to save the changes to the current project?",
                Strings.GetString("MSGBOX_TITLE"), MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
        }

        /// <summary>
        /// Sets the program's preferences back to their defaults and forgets the recent
        /// projections, the preference this view model keeps; the caller saves them.
        /// </summary>
        public void RestoreDefaultPreferences()
        {
            SavedProjections.Clear();
            MainForm.GetStaticMethods().Globals_PREFS_RestoreDefaults();
        }

        /// <summary>
        /// Stores the licence the user entered (serial number, licence server, local licence
        /// code) in the licence preferences and has the licence client read them again. Returns 0,
        /// or the Win32 error code when the preferences cannot be written.
        /// </summary>
        public int ApplyLicense(LicenseModel licenseModel)
        {
            CartridgeServer = licenseModel.CartridgeServer;
            try
            {
                new XElement("LicensePreferences",
                    new XElement("PreferredServer", licenseModel.LicenseServer ?? string.Empty),
                    new XElement("SerialNumber", licenseModel.SerialNumber ?? string.Empty),
                    new XElement("LocalLicense", licenseModel.LicenseCode ?? string.Empty))
                    .Save(GxUtils.GetLicensePreferencePath());
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                return Marshal.GetHRForException(e) & 0xFFFF;
            }
            SecurityCheck.getSecurityCheck().readRainbowPreferences();
            return 0;
        }

        /// <summary>Opens the data cartridge again, so its units are read afresh.</summary>
        public void RefreshCartridge()
        {
            _dataCartridge.Dispose();
            _dataCartridge = new DataCartridge();
            Notify(nameof(DataCartridge));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void Notify([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
