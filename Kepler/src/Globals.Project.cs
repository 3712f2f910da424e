using System;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

namespace Kepler
{
    public static partial class Globals
    {
        /// <summary>
        /// Writes the job's output format and encode values as a profile (the file SaveProfileDlg
        /// writes and Profiles reads), in a file the user picks, by default in the user's profiles
        /// folder, and reloads the profiles. False when there is no job or the file cannot be
        /// written; cancelling is not a failure.
        /// </summary>
        public static bool ExportJobSettings(EncodeSettings settings)
        {
            if (settings == null)
                return false;

            string stFile;
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.AddExtension = true;
                dlg.CheckFileExists = false;
                dlg.CheckPathExists = true;
                dlg.DefaultExt = Profiles.stPROFILEEXT;
                dlg.OverwritePrompt = true;
                dlg.ValidateNames = true;
                dlg.Filter = string.Concat(Strings.GetString("PROFILE_FILTER"), Strings.GetString("FILTER_SEPARATOR"), Strings.GetString("ALL_FILTER"));
                dlg.Title = Strings.GetString("SAVE_PROFILE_TITLE");
                dlg.InitialDirectory = Profiles.GetUserProfilesFolder();
                dlg.FileName = settings.stDisplayName;
                if (dlg.ShowDialog() != DialogResult.OK)
                    return true;
                stFile = dlg.FileName.Trim();
            }

            if (!WriteJobSettings(settings, stFile))
                return false;

            PROFILES.LoadProfiles();
            return true;
        }

        /// <summary>
        /// The profile file of the job's settings: Profile with Name, Description, OutputFormat
        /// and one Setting (by Name) per encode value.
        /// </summary>
        public static unsafe bool WriteJobSettings(EncodeSettings settings, string stFile)
        {
            TelveLix.EncodeProps* pEncodeProps = Module1.GetEncodeProps(settings.EncodeJob);
            try
            {
                using (XmlTextWriter writer = new XmlTextWriter(stFile, System.Text.Encoding.UTF8))
                {
                    writer.Formatting = Formatting.Indented;
                    writer.WriteStartDocument();
                    writer.WriteStartElement("Profile");
                    writer.WriteElementString("Name", settings.stDisplayName);
                    writer.WriteElementString("Description", "");
                    writer.WriteElementString("OutputFormat", settings.getOutputFormat().ToString());
                    foreach (string stName in Module1.GetEncodeValueNames(pEncodeProps))
                    {
                        object value = Module1.GetEncodeValue<object>(pEncodeProps, stName, null);
                        if (value == null)
                            continue;
                        writer.WriteStartElement("Setting");
                        writer.WriteAttributeString("Name", stName);
                        writer.WriteString(value is bool ? XmlConvert.ToString((bool)value) : Convert.ToString(value, CultureInfo.InvariantCulture));
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                }
            }
            catch (Exception ex) when ((ex is System.IO.IOException) || (ex is UnauthorizedAccessException) || (ex is ArgumentException))
            {
                ERROR_MESSAGE = ex.Message;
                return false;
            }
            return true;
        }
    }
}
