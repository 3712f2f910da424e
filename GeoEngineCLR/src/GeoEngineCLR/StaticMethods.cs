using System.Text.RegularExpressions;
using Kepler;

namespace GeoEngineCLR
{
    /// <summary>
    /// Checks on serial numbers and licence codes. None of them makes a key or grants a licence.
    /// </summary>
    public static class StaticMethods
    {
        /// <summary>
        /// Rejects a serial number that is malformed or not for version 10. A serial has six
        /// dash-separated groups of four letters or digits; the second group is the version (three
        /// digits: 100 for 10.0, 950 for 9.5.0) and the edition (S standard, U unlimited). msg gets the
        /// edition's feature ("work" or "unlim") for an accepted serial, else the reason. A blank
        /// serial is accepted with an empty msg.
        /// </summary>
        public static bool SerialNumberVersionCheck(string serial, out string msg)
        {
            msg = string.Empty;
            if (string.IsNullOrEmpty(serial))
                return true;
            string[] groups = serial.Trim().ToUpperInvariant().Split('-');
            if (groups.Length != 6)
            {
                msg = "malformed: a serial number has six groups.";
                return false;
            }
            foreach (string group in groups)
            {
                if (!Regex.IsMatch(group, "^[0-9A-Z]{4}$"))
                {
                    msg = "malformed: each group has four letters or digits.";
                    return false;
                }
            }
            Match version = Regex.Match(groups[1], "^([0-9]{3})([SU])$");
            if (!version.Success)
            {
                msg = "malformed: unknown version or edition " + groups[1] + ".";
                return false;
            }
            string digits = version.Groups[1].Value;
            if (!digits.StartsWith("10"))
            {
                msg = string.Format("expired: serial numbers of version {0}.{1} are no longer accepted.", digits[0], digits[1]);
                return false;
            }
            msg = version.Groups[2].Value == "U" ? "unlim" : "work";
            return true;
        }

        /// <summary>
        /// Decodes a licence code into its feature through the licence client; false when the code
        /// does not decode.
        /// </summary>
        public static bool decodeLicenseString(string licenseCode, out string feature, out string featureString)
        {
            return LicenseServer.DecodeLicense(licenseCode, out feature, out featureString);
        }

        /// <summary>
        /// Whether a licence code is a valid local licence for the serial's feature: the code must
        /// decode to the feature string codeFeatureString and to a feature that ends with serialFeature.
        /// </summary>
        public static bool LocalLicenseCheck(string licenseCode, string serialFeature, string codeFeatureString)
        {
            string feature, featureString;
            return LicenseServer.DecodeLicense(licenseCode, out feature, out featureString)
                && featureString == codeFeatureString && feature.EndsWith(serialFeature);
        }
    }
}
