using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using TelveLix;
using TelveLix.LidarAppSupport;

namespace Kepler
{
    /// <summary>
    /// The user's preferences (Globals.PREFS). They are kept as XML in Preferences.xml in the
    /// application-data folder: LoadPrefs reads them back at start, SavePrefs writes them. Every
    /// field of a simple type (text, number, flag, enum) is stored under its own name; the recent
    /// image servers, projects and files, the user (licence) preferences and the LiDAR preferences
    /// are stored in their own elements.
    /// </summary>
    public class Preferences : IDisposable
    {
        public static string stPREFSFILE = "Preferences.xml";
        private static int iMAXRECENTSERVERS = 10;

        // Folders and filter choices remembered between sessions.
        public string stLastImageFolder;
        public string stLastProjectFolder;
        public string stOutputDir;
        public string stTempDir;
        public int iLastAddImageFilterIndex;
        public int iLastPublishFilterIndex;

        // Encoding and previewing.
        public bool bInProcess;
        public bool bMultithreadDecode;
        public bool bShowTileOutlines;
        public bool bUseWorldFiles;
        public bool bUseAuxXML;
        public bool bShareAnonymousAppUsage;
        private int m_iNumConcurrentJobs;
        private int m_iNumThreadsTotal;

        // Colours (0-255) and line width of the crop and area-of-interest outlines.
        public int iCropOutlineRed;
        public int iCropOutlineGreen;
        public int iCropOutlineBlue;
        public int iCropHighlightRed;
        public int iCropHighlightGreen;
        public int iCropHighlightBlue;
        public int iAOILineWidth;

        // Advanced JPEG 2000 defaults, edited in PrefsJ2KAdvancedDlg.
        public int iJ2KStripHeight;
        public int iJ2KQualityLayers;
        public bool bJ2KUseTileSize;
        public int iJ2KTileWidth;
        public int iJ2KTileHeight;
        public bool bJ2KUseFlushPeriod;
        public int iJ2KFlushPeriod;
        public bool bJ2KMetadataGML;
        public J2KProgressionOrder eiJ2KProgressionOrder;
        public int iJ2KCodeblockWidth;
        public int iJ2KCodeblockHeight;
        public J2KTilePartFlags eiJ2KTileParts;
        public bool bJ2KUsePacketLengthMarkers;
        public bool bJ2KUse97Wavelet;
        public bool bJ2KUseTileLengthMarkers;
        public int iJ2KTileLengthMarkers;
        public bool bJ2KUsePrecincts;
        public int iJ2KPrecinctsWidth;
        public int iJ2KPrecinctsHeight;

        /// <summary>
        /// The licence and usage-meter preferences, shared with the main view model.
        /// </summary>
        public UserPreferences UserPreferences;

        /// <summary>
        /// The recent projects and files, most recent first. From the start on they are the
        /// recent-files menu's own lists (MRUMenu), so saving the preferences saves the menu's.
        /// </summary>
        public string[] stRecentProjects;
        public string[] stRecentFiles;

        private List<string> m_recentExpressServers;
        private SettingsModel m_lidarPreferences;

        /// <summary>
        /// The defaults; nothing is read from disk here.
        /// </summary>
        public Preferences()
        {
            stLastImageFolder = "";
            stLastProjectFolder = "";
            stOutputDir = "";
            stTempDir = "";
            // File dialog filter indexes count from 1.
            iLastAddImageFilterIndex = 1;
            iLastPublishFilterIndex = 1;

            bInProcess = true;
            bMultithreadDecode = true;
            bShowTileOutlines = false;
            bUseWorldFiles = true;
            bUseAuxXML = true;
            bShareAnonymousAppUsage = false;
            m_iNumConcurrentJobs = Environment.ProcessorCount;
            m_iNumThreadsTotal = Environment.ProcessorCount;

            iCropOutlineRed = 255;
            iCropOutlineGreen = 0;
            iCropOutlineBlue = 0;
            iCropHighlightRed = 255;
            iCropHighlightGreen = 255;
            iCropHighlightBlue = 0;
            iAOILineWidth = 2;

            iJ2KStripHeight = Module1.DefaultJ2KStripHeight;
            iJ2KQualityLayers = Module1.DefaultJ2KQualityLayers;
            bJ2KUseTileSize = Module1.DefaultJ2KUseTileSize;
            iJ2KTileWidth = Module1.DefaultJ2KTileWidth;
            iJ2KTileHeight = Module1.DefaultJ2KTileHeight;
            bJ2KUseFlushPeriod = Module1.DefaultJ2KUseFlushPeriod;
            iJ2KFlushPeriod = Module1.DefaultJ2KFlushPeriod;
            bJ2KMetadataGML = Module1.DefaultJ2KMetadataGML;
            eiJ2KProgressionOrder = Module1.DefaultJ2KProgressionOrder;
            iJ2KCodeblockWidth = Module1.DefaultJ2KCodeblockWidth;
            iJ2KCodeblockHeight = Module1.DefaultJ2KCodeblockHeight;
            eiJ2KTileParts = Module1.DefaultJ2KTileParts;
            bJ2KUsePacketLengthMarkers = Module1.DefaultJ2KUsePacketLengthMarkers;
            bJ2KUse97Wavelet = Module1.DefaultJ2KUse97Wavelet;
            bJ2KUseTileLengthMarkers = Module1.DefaultJ2KUseTileLengthMarkers;
            iJ2KTileLengthMarkers = Module1.DefaultJ2KTileLengthMarkers;
            bJ2KUsePrecincts = Module1.DefaultJ2KUsePrecincts;
            iJ2KPrecinctsWidth = Module1.DefaultJ2KPrecinctSize;
            iJ2KPrecinctsHeight = Module1.DefaultJ2KPrecinctSize;

            UserPreferences = new UserPreferences();
            stRecentProjects = new string[0];
            stRecentFiles = new string[0];
            m_recentExpressServers = new List<string>();
            m_lidarPreferences = new SettingsModel();
        }

        /// <summary>
        /// The preferences file, in the user's application-data folder.
        /// </summary>
        public static string GetPrefsFile()
        {
            return Path.Combine(GxUtils.GetApplicationDataDir(), stPREFSFILE);
        }

        #region Load and save
        /// <summary>
        /// Reads the saved preferences over the defaults. A missing file leaves the defaults and
        /// is not an error; an unreadable one leaves whatever was read before the failure, with the
        /// reason in Globals.ERROR_MESSAGE.
        /// </summary>
        public StatusENUM LoadPrefs()
        {
            string stFile = GetPrefsFile();
            if (!File.Exists(stFile))
                return StatusENUM.GX_OK;

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(stFile);

                foreach (XmlNode node in doc.DocumentElement.ChildNodes)
                {
                    XmlElement element = node as XmlElement;
                    if (element == null)
                        continue;

                    switch (element.Name)
                    {
                        case "RecentExpressServers":
                            m_recentExpressServers.Clear();
                            foreach (XmlNode server in element.SelectNodes("Server"))
                                m_recentExpressServers.Add(server.InnerText);
                            break;
                        case "RecentProjects":
                            stRecentProjects = ReadList(element, "Project");
                            break;
                        case "RecentFiles":
                            stRecentFiles = ReadList(element, "File");
                            break;
                        case "UserPreferences":
                            UserPreferences = (UserPreferences)ReadObject(element, typeof(UserPreferences));
                            break;
                        case "LidarPreferences":
                            m_lidarPreferences = (SettingsModel)ReadObject(element, typeof(SettingsModel));
                            break;
                        default:
                            ReadField(element.Name, element.InnerText);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Globals.ERROR_MESSAGE = ex.Message;
                return StatusENUM.GX_ERROR;
            }

            return StatusENUM.GX_OK;
        }

        /// <summary>
        /// Writes every preference to the preferences file, creating its folder when needed.
        /// </summary>
        public StatusENUM SavePrefs()
        {
            try
            {
                string stFile = GetPrefsFile();
                Directory.CreateDirectory(Path.GetDirectoryName(stFile));

                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                using (XmlWriter writer = XmlWriter.Create(stFile, settings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("Preferences");

                    foreach (FieldInfo field in GetStoredFields())
                    {
                        writer.WriteElementString(field.Name,
                            Convert.ToString(field.GetValue(this), CultureInfo.InvariantCulture));
                    }

                    writer.WriteStartElement("RecentExpressServers");
                    foreach (string stServer in m_recentExpressServers)
                        writer.WriteElementString("Server", stServer);
                    writer.WriteEndElement();

                    WriteList(writer, "RecentProjects", "Project", stRecentProjects);
                    WriteList(writer, "RecentFiles", "File", stRecentFiles);

                    WriteObject(writer, "UserPreferences", UserPreferences);
                    WriteObject(writer, "LidarPreferences", m_lidarPreferences);

                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                }
            }
            catch (Exception ex)
            {
                Globals.ERROR_MESSAGE = ex.Message;
                return StatusENUM.GX_ERROR;
            }

            return StatusENUM.GX_OK;
        }

        /// <summary>
        /// The fields stored one per element: the instance fields of simple types.
        /// </summary>
        private static IEnumerable<FieldInfo> GetStoredFields()
        {
            foreach (FieldInfo field in typeof(Preferences).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                Type type = field.FieldType;
                if (type == typeof(string) || type == typeof(int) || type == typeof(bool) || type.IsEnum)
                    yield return field;
            }
        }

        /// <summary>
        /// Sets the stored field of that name from its text; unknown names are skipped, so a file
        /// written by another version still loads.
        /// </summary>
        private void ReadField(string stName, string stValue)
        {
            foreach (FieldInfo field in GetStoredFields())
            {
                if (field.Name != stName)
                    continue;

                Type type = field.FieldType;
                if (type == typeof(string))
                    field.SetValue(this, stValue);
                else if (type == typeof(int))
                    field.SetValue(this, int.Parse(stValue, CultureInfo.InvariantCulture));
                else if (type == typeof(bool))
                    field.SetValue(this, bool.Parse(stValue));
                else
                    field.SetValue(this, Enum.Parse(type, stValue));
                return;
            }
        }

        /// <summary>
        /// Writes the list's entries in order; empty ones (the menu's unused slots) are left out.
        /// </summary>
        private static void WriteList(XmlWriter writer, string stElement, string stItem, string[] items)
        {
            writer.WriteStartElement(stElement);
            foreach (string stValue in items)
            {
                if (stValue.Length > 0)
                    writer.WriteElementString(stItem, stValue);
            }
            writer.WriteEndElement();
        }

        private static string[] ReadList(XmlElement element, string stItem)
        {
            List<string> items = new List<string>();
            foreach (XmlNode item in element.SelectNodes(stItem))
                items.Add(item.InnerText);
            return items.ToArray();
        }

        private static void WriteObject(XmlWriter writer, string stElement, object value)
        {
            XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
            namespaces.Add("", "");

            writer.WriteStartElement(stElement);
            new XmlSerializer(value.GetType()).Serialize(writer, value, namespaces);
            writer.WriteEndElement();
        }

        private static object ReadObject(XmlElement element, Type type)
        {
            using (XmlNodeReader reader = new XmlNodeReader(element.FirstChild))
            {
                return new XmlSerializer(type).Deserialize(reader);
            }
        }
        #endregion    // Load and save

        /// <summary>
        /// Copies these preferences' values (the simple fields and the recent servers) into prefs,
        /// creating it when null; prefs keeps its own LiDAR and user preferences, which have their
        /// own editors and are shared with the views.
        /// </summary>
        public void CopyTo(ref Preferences prefs)
        {
            if (prefs == null)
                prefs = new Preferences();

            foreach (FieldInfo field in GetStoredFields())
                field.SetValue(prefs, field.GetValue(this));

            prefs.m_recentExpressServers = new List<string>(m_recentExpressServers);
        }

        /// <summary>
        /// Sets every preference back to its default, the LiDAR preferences too; the recent
        /// projects and files and the user (licence) preferences stay.
        /// </summary>
        public void RestoreDefaults()
        {
            Preferences prefs = this;
            new Preferences().CopyTo(ref prefs);
            m_lidarPreferences = new SettingsModel();
        }

        public void Dispose()
        {
            m_recentExpressServers.Clear();
            m_lidarPreferences = null;
        }

        #region LiDAR preferences
        /// <summary>
        /// The LiDAR preferences in use; SavePrefs stores them.
        /// </summary>
        public SettingsModel getlidarPreferences()
        {
            return m_lidarPreferences;
        }

        /// <summary>
        /// Reads the saved LiDAR preferences again, dropping changes not yet saved, and makes them
        /// the ones in use. Without saved ones the defaults are used.
        /// </summary>
        public SettingsModel ReadLidarPreferences()
        {
            SettingsModel lidarPreferences = null;
            string stFile = GetPrefsFile();

            try
            {
                if (File.Exists(stFile))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(stFile);
                    XmlElement element = doc.DocumentElement["LidarPreferences"];
                    if (element != null)
                        lidarPreferences = (SettingsModel)ReadObject(element, typeof(SettingsModel));
                }
            }
            catch (Exception ex)
            {
                Globals.ERROR_MESSAGE = ex.Message;
            }

            m_lidarPreferences = lidarPreferences ?? new SettingsModel();
            return m_lidarPreferences;
        }
        #endregion    // LiDAR preferences

        #region Folders
        /// <summary>
        /// The folder of the session and persistent logs, under the application-data folder; it is
        /// created when missing.
        /// </summary>
        public string GetLogFolder()
        {
            string stFolder = Path.Combine(GxUtils.GetApplicationDataDir(), "Logs");
            Directory.CreateDirectory(stFolder);
            return stFolder;
        }

        public bool IsTempDirSet()
        {
            return !string.IsNullOrEmpty(stTempDir);
        }

        public bool IsTempDirValid()
        {
            return IsTempDirSet() && Directory.Exists(stTempDir);
        }
        #endregion    // Folders

        #region Job queue limits
        public int getNumConcurrentJobs()
        {
            return m_iNumConcurrentJobs;
        }

        public void setNumConcurrentJobs(int iNumJobs)
        {
            m_iNumConcurrentJobs = iNumJobs;
        }

        public int getNumThreadsTotal()
        {
            return m_iNumThreadsTotal;
        }

        public void setNumThreadsTotal(int iNumThreads)
        {
            m_iNumThreadsTotal = iNumThreads;
        }
        #endregion    // Job queue limits

        #region Recent image servers
        /// <summary>
        /// Puts the server first in the list of recent servers, once (names compare without case),
        /// keeping at most iMAXRECENTSERVERS.
        /// </summary>
        public void AddRecentExpressServer(string stServer)
        {
            if (string.IsNullOrEmpty(stServer))
                return;

            m_recentExpressServers.RemoveAll(s => string.Compare(s, stServer, true) == 0);
            m_recentExpressServers.Insert(0, stServer);
            if (m_recentExpressServers.Count > iMAXRECENTSERVERS)
                m_recentExpressServers.RemoveRange(iMAXRECENTSERVERS, m_recentExpressServers.Count - iMAXRECENTSERVERS);
        }

        public int GetNumRecentExpressServers()
        {
            return m_recentExpressServers.Count;
        }

        /// <summary>
        /// The i-th most recent server, or null when there are fewer.
        /// </summary>
        public string GetRecentExpressServer(int i)
        {
            if (i < 0 || i >= m_recentExpressServers.Count)
                return null;

            return m_recentExpressServers[i];
        }
        #endregion    // Recent image servers
    }
}
