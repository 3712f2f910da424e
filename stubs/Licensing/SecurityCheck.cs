// Stand-in for the licence client library and its licence server (not available): every request is
// refused. Nothing reports licensed, trial, unlimited or unexpired; the program then asks for a licence.
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;

namespace Kepler
{
    /// <summary>
    /// The licence state of the program as the licence client reports it.
    /// </summary>
    public class SecurityCheck
    {
        private static readonly SecurityCheck s_instance = new SecurityCheck();

        private string m_preferredServer = string.Empty;
        private string m_serialNumber = string.Empty;
        private string m_localLicense = string.Empty;
        private readonly ObservableCollection<RainbowError> m_errors = new ObservableCollection<RainbowError>();

        public static SecurityCheck getSecurityCheck()
        {
            return s_instance;
        }

        public static bool IsLicensed()
        {
            return LicenseServer.RequestLicense(s_instance.m_preferredServer, s_instance.m_serialNumber) == null;
        }

        public static bool IsUnlimited()
        {
            return false;
        }

        public static bool IsTrial()
        {
            return false;
        }

        public static int TrialDaysRemaining()
        {
            return 0;
        }

        public static bool IsExpressClient()
        {
            return false;
        }

        /// <summary>
        /// The code that identifies this machine to the licence server.
        /// </summary>
        public static string GetLockingCode()
        {
            return LicenseServer.GetSystemID();
        }

        /// <summary>
        /// Whether name can be a licence server: a host name or an IP address.
        /// </summary>
        public static bool IsValidServerName(string name)
        {
            return !string.IsNullOrEmpty(name) && Uri.CheckHostName(name.Trim()) != UriHostNameType.Unknown;
        }

        /// <summary>
        /// Reads the licence preferences (preferred server, serial number, local licence string)
        /// from the lic_pref file next to the program, when there is one, and asks the licence
        /// server, recording its refusal. The errors are those of this read only.
        /// </summary>
        public void readRainbowPreferences()
        {
            m_errors.Clear();
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "lic_pref");
            if (File.Exists(path))
            {
                try
                {
                    XElement root = XElement.Load(path);
                    m_preferredServer = (string)root.Element("PreferredServer") ?? string.Empty;
                    m_serialNumber = (string)root.Element("SerialNumber") ?? string.Empty;
                    m_localLicense = (string)root.Element("LocalLicense") ?? string.Empty;
                }
                catch (Exception e)
                {
                    m_errors.Add(new RainbowError("2", "The licence preferences cannot be read: " + e.Message));
                }
            }
            RainbowError refusal = LicenseServer.RequestLicense(m_preferredServer, m_serialNumber);
            if (refusal != null)
                m_errors.Add(refusal);
        }

        public string getLicenseDescription()
        {
            return "Not licensed.";
        }

        public string getPreferredServer()
        {
            return m_preferredServer;
        }

        public string getSerialNumber()
        {
            return m_serialNumber;
        }

        public string getLocalLicenseString()
        {
            return m_localLicense;
        }

        public ObservableCollection<RainbowError> getRainbowErrors()
        {
            return m_errors;
        }
    }

    /// <summary>
    /// One error of the licence client: its code and text.
    /// </summary>
    public class RainbowError
    {
        public RainbowError(string code, string text)
        {
            Code = code;
            Text = text;
        }

        public string Code { get; private set; }

        public string Text { get; private set; }

        public override string ToString()
        {
            return Code + ": " + Text;
        }
    }

    /// <summary>
    /// The licence server and data-cartridge meter as the stand-in answers them: no licence, no
    /// cartridge, no units.
    /// </summary>
    public static class LicenseServer
    {
        /// <summary>
        /// The refusal of a licence request.
        /// </summary>
        public static RainbowError RequestLicense(string server, string serialNumber)
        {
            return new RainbowError("1", "No licence is available: the licence server stand-in grants none.");
        }

        /// <summary>
        /// The system id: a digest of the machine name.
        /// </summary>
        public static string GetSystemID()
        {
            using (SHA1 sha = SHA1.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName));
                return BitConverter.ToString(hash, 0, 6).Replace("-", string.Empty);
            }
        }

        /// <summary>
        /// Decoding a licence code; the stand-in has no decoder and accepts none.
        /// </summary>
        public static bool DecodeLicense(string code, out string feature, out string featureString)
        {
            feature = string.Empty;
            featureString = string.Empty;
            return false;
        }

        /// <summary>
        /// Querying or installing a data cartridge (metered units); null means success, which the
        /// stand-in never gives.
        /// </summary>
        public static string QueryCartridge(string server, out long unitsRemaining, out long unitsTotal)
        {
            unitsRemaining = 0;
            unitsTotal = 0;
            return server == null
                ? "No local data cartridge is installed: the licence stand-in has none."
                : "The licence server stand-in has no network data cartridge.";
        }

        public static string InstallCartridge(string cartridge)
        {
            return "The data cartridge cannot be installed: the licence stand-in accepts none.";
        }
    }
}
