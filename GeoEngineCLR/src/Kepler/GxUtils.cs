/*
 * Links the encoder's output formats, color spaces and file locations to the Windows Forms UI and
 * the native layer. InitializeOutputFormatList fills output-format combos through
 * AddOutputFormatToList with OutputFileFormatObject items, and the get, set and in-list methods
 * cast every item back to that type, so a combo must be filled only this way. Format values move
 * between the managed and native OutputFormatENUM types by numeric cast. File types are guessed
 * from names, and the static OnUnknownFileType event acts as a fallback prompt. The path helpers
 * build locations from the executable's folder, application data or the personal documents folder.
 */
using GeoEngineCLR;
using TelveLix.GeoExpress.Utility;
using MDataSource = GeoEngineCLR.MDataSource;
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml.XPath;

namespace Kepler
{
    public class GxUtils
    {
        /// <summary>
        /// Raised only by GetFileTypeFromName when a name yields no usable format; a handler may
        /// set the format through its ref argument and returns Cancel to abort. With several
        /// subscribers, the last handler's result decides.
        /// </summary>
        public static event GetFileTypeDelegate OnUnknownFileType;

        /// <summary>
        /// iFormats is an OR of the Constants flags, and zero means every format. The list is
        /// cleared first, so repeated calls replace it rather than append. Items are added in a
        /// fixed display order, not bit order: for 68 (4 | 64) the list becomes JPEG 2000 then
        /// GeoTIFF.
        /// </summary>
        public static void InitializeOutputFormatList(ComboBox combo, int iFormats)
        {
            combo.Items.Clear();
            // These literal masks equal the Constants values (128 for MG4, 2 for MG3 and so on);
            // changing one side without the other breaks the filter.
            if (iFormats == 0 || (iFormats & 128) != 0)
            {
                // Only the MG4R variant is offered; SetOutputFormatSelection maps an MG4L request
                // onto this item.
                AddOutputFormatToList(combo, Strings.GetString("MRSID_GENERATION_4"),
                                      OutputFormatENUM.OutputFormat_MG4R);
            }
            if (iFormats == 0 || (iFormats & 2) != 0)
            {
                AddOutputFormatToList(combo, Strings.GetString("MRSID_GENERATION_3"),
                                      OutputFormatENUM.OutputFormat_MG3);
            }
            if (iFormats == 0 || (iFormats & 1) != 0)
            {
                AddOutputFormatToList(combo, Strings.GetString("MRSID_GENERATION_2"),
                                      OutputFormatENUM.OutputFormat_MG2);
            }
            if (iFormats == 0 || (iFormats & 8) != 0)
            {
                AddOutputFormatToList(combo, Strings.GetString("GMLJP2DISPLAY"),
                                      OutputFormatENUM.OutputFormat_GMLJP2);
            }
            if (iFormats == 0 || (iFormats & 4) != 0)
            {
                AddOutputFormatToList(combo, Strings.GetString("JP2DISPLAY"),
                                      OutputFormatENUM.JPEG2000);
            }
            if (iFormats == 0 || (iFormats & 16) != 0)
            {
                AddOutputFormatToList(combo, Strings.GetString("NITFDISPLAY"),
                                      OutputFormatENUM.OutputFormat_NITF);
            }
            if (iFormats == 0 || (iFormats & 32) != 0)
            {
                AddOutputFormatToList(combo, Strings.GetString("NITFJP2DISPLAY"),
                                      OutputFormatENUM.OutputFormat_NITFJP2);
            }
            if (iFormats == 0 || (iFormats & 64) != 0)
            {
                AddOutputFormatToList(combo, Strings.GetString("GEOTIFFDISPLAY"),
                                      OutputFormatENUM.OutputFormat_GeoTIFF);
            }
        }

        /// <summary>
        /// A null combo is ignored. The managed format is stored as the native enum by numeric
        /// cast, which relies on both enums sharing values.
        /// </summary>
        public static void AddOutputFormatToList(ComboBox combo, string stFormat, OutputFormatENUM eiFormat)
        {
            if (combo != null)
            {
                OutputFileFormatObject obj1 = new OutputFileFormatObject
                {
                    stFormat = stFormat,
                    eiFormat = (TelveLix.EncodeProps.OutputFormatENUM)eiFormat,
                };
                combo.Items.Add(obj1);
            }
        }

        /// <summary>
        /// Returns the numeric value of OUTPUT_NOTSET when the combo is null, and zero when
        /// nothing is selected.
        /// </summary>
        public static OutputFormatENUM GetOutputFormatSelection(ComboBox combo)
        {
            if (combo == null)
            {
                return OutputFormatENUM.OUTPUT_NOTSET;
            }
            int eiFormat = 0;
            // SelectedItem must be an OutputFileFormatObject or null; any other item type throws
            // InvalidCastException here.
            OutputFileFormatObject obj1 = (OutputFileFormatObject)combo.SelectedItem;
            if (obj1 != null)
            {
                // The native value passes back through int, so the result carries the same number
                // as the stored format.
                eiFormat = (int)obj1.eiFormat;
            }
            return (OutputFormatENUM)eiFormat;
        }

        /// <summary>
        /// Selects the item whose format equals eiFormat, and an MG4R item also matches an MG4L
        /// request. OUTPUT_NOTSET clears the selection, and a format with no match falls back to
        /// the first item.
        /// </summary>
        public static void SetOutputFormatSelection(ComboBox combo, OutputFormatENUM eiFormat)
        {
            if (combo == null)
            {
                return;
            }
            if (eiFormat == OutputFormatENUM.OUTPUT_NOTSET)
            {
                combo.SelectedIndex = -1;
                return;
            }
            int count = combo.Items.Count;
            for (int i = 0; i < count; i++)
            {
                OutputFileFormatObject item = (OutputFileFormatObject)combo.Items[i];
                TelveLix.EncodeProps.OutputFormatENUM num = item.eiFormat;
                if ((int)num == (int)eiFormat)
                {
                    combo.SelectedItem = item;
                    return;
                }
                else if ((int)num == (int)OutputFormatENUM.OutputFormat_MG4R && eiFormat == OutputFormatENUM.OutputFormat_MG4L)
                {
                    combo.SelectedItem = item;
                    return;
                }
            }
            // Fallback when no item matches. The combo needs at least one item, because setting
            // index 0 on an empty WinForms combo throws ArgumentOutOfRangeException.
            combo.SelectedIndex = 0;
        }

        /// <summary>
        /// Uses an exact numeric match with no MG4L-to-MG4R mapping. An MG4L query therefore
        /// reports false on a list built by InitializeOutputFormatList, even though
        /// SetOutputFormatSelection can select an item for it.
        /// </summary>
        public static bool IsOutputFormatInList(ComboBox combo, OutputFormatENUM eiFormat)
        {
            if (combo == null)
            {
                return false;
            }
            int count = combo.Items.Count;
            for (int i = 0; i < count; i++)
            {
                if ((int)((OutputFileFormatObject)combo.Items[i]).eiFormat == (int)eiFormat)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Maps each format family to a resource-string extension, and formats without a case, such
        /// as OUTPUT_NOTSET, get an empty string. LAS, LAZ and BPF have extensions here although
        /// InitializeOutputFormatList never adds them.
        /// </summary>
        public static string GetExtensionForOutputFormat(OutputFormatENUM eiOutput)
        {
            string str1 = "";
            switch (eiOutput)
            {
                case OutputFormatENUM.OutputFormat_MG2:
                case OutputFormatENUM.OutputFormat_MG3:
                case OutputFormatENUM.OutputFormat_MG4R:
                case OutputFormatENUM.OutputFormat_MG4L:
                    str1 = Strings.GetString("MRSID_EXTENSION");
                    break;
                case OutputFormatENUM.OutputFormat_GMLJP2:
                case OutputFormatENUM.JPEG2000:
                    str1 = Strings.GetString("JPEG2000_EXTENSION");
                    break;
                case OutputFormatENUM.OutputFormat_NITFJP2:
                case OutputFormatENUM.OutputFormat_NITF:
                    str1 = Strings.GetString("NITF_EXTENSION");
                    break;
                case OutputFormatENUM.OutputFormat_GeoTIFF:
                    str1 = Strings.GetString("GEOTIFF_EXTENSION");
                    break;
                case OutputFormatENUM.OutputFormat_LAS:
                    str1 = Strings.GetString("LAS_EXTENSION");
                    break;
                case OutputFormatENUM.OutputFormat_LAZ:
                    str1 = Strings.GetString("LAZ_EXTENSION");
                    break;
                case OutputFormatENUM.OutputFormat_BPF:
                    str1 = Strings.GetString("BPF_EXTENSION");
                    break;
            }
            return str1;
        }

        /// <summary>
        /// Uses the same grouping as GetExtensionForOutputFormat but returns a file-dialog filter
        /// resource, so a new format must be added to both switches. Formats without a case get an
        /// empty string.
        /// </summary>
        public static string GetFileFilterForOutputFormat(OutputFormatENUM eiOutput)
        {
            string str1 = "";
            switch (eiOutput)
            {
                case OutputFormatENUM.OutputFormat_MG2:
                case OutputFormatENUM.OutputFormat_MG3:
                case OutputFormatENUM.OutputFormat_MG4R:
                case OutputFormatENUM.OutputFormat_MG4L:
                    str1 = Strings.GetString("MRSID_FILTER");
                    break;
                case OutputFormatENUM.OutputFormat_GMLJP2:
                case OutputFormatENUM.JPEG2000:
                    str1 = Strings.GetString("J2K_FILTER");
                    break;
                case OutputFormatENUM.OutputFormat_NITFJP2:
                case OutputFormatENUM.OutputFormat_NITF:
                    str1 = Strings.GetString("NITF_FILTER");
                    break;
                case OutputFormatENUM.OutputFormat_GeoTIFF:
                    str1 = Strings.GetString("TIFF_FILTER");
                    break;
                case OutputFormatENUM.OutputFormat_LAS:
                    str1 = Strings.GetString("LAS_FILTER");
                    break;
                case OutputFormatENUM.OutputFormat_LAZ:
                    str1 = Strings.GetString("LAZ_FILTER");
                    break;
                case OutputFormatENUM.OutputFormat_BPF:
                    str1 = Strings.GetString("BPF_FILTER");
                    break;
            }
            return str1;
        }

        /// <summary>
        /// The guessed format is always written to format before any handler runs. MOS files count
        /// as known only when bAcceptAuxFiles is true. When the handler is absent, or returns
        /// anything but Cancel, the result is GX_OK even if the format is still Unknown.
        /// </summary>
        public static StatusENUM GetFileTypeFromName(string stFileName, bool bAcceptAuxFiles, bool bMultiple, ref MDataSource.FileFormat format)
        {
            // A null name returns GX_ERROR before format is touched, so the caller's value is
            // kept.
            if (stFileName == null)
            {
                return StatusENUM.GX_ERROR;
            }
            MDataSource.FileFormat str1 = MDataSource.GuessFormat(stFileName);
            format = str1;
            // Accepted without the handler: any known format other than MOS, or MOS when
            // bAcceptAuxFiles is set. For example, a MOS name with bAcceptAuxFiles false falls
            // through to the handler.
            if (str1 != MDataSource.FileFormat.Unknown && (str1 != MDataSource.FileFormat.MOS || bAcceptAuxFiles))
            {
                return StatusENUM.GX_OK;
            }
            // Copying the event to a local first means an unsubscribe between the null check and
            // the call cannot turn the invocation into a null call.
            GetFileTypeDelegate unknownFileType = GxUtils.OnUnknownFileType;
            if (unknownFileType != null && unknownFileType(stFileName, bMultiple, ref format) == DialogResult.Cancel)
            {
                return StatusENUM.GX_CANCELED;
            }
            return StatusENUM.GX_OK;
        }

        /// <summary>
        /// Converts the type of the LTI Color Space to our internal enumeration type.
        /// </summary>
        /// <param name="colorSpace">The color Space.</param>
        /// <param name="numBands">The num bands.</param>
        /// <param name="hasAlpha">The has alpha.</param>
        /// <param name="colorsCorrelated">The colors correlated.</param>
        /// <returns>converted type</returns>
        public static unsafe ColorSpaceENUM ConvertLTIColorSpaceToColorSpace(LTIColorSpace colorSpace, ushort numBands,
            bool* hasAlpha, bool* colorsCorrelated)
        {

            // hasAlpha is true when stripping alpha changes the color space. Both pointer outputs
            // are written before any return, so the pointers must be non-null and callers always
            // get defined values.
            LTIColorSpace lTIColorSpaceWithoutAlpha = NativeMethods.GetColorSpaceWithoutAlpha(colorSpace);
            *hasAlpha = colorSpace != lTIColorSpaceWithoutAlpha;
            *colorsCorrelated = false;
            if (*hasAlpha)
            {
                // The alpha band is left out of the count, so a four-band source whose color space
                // strips to RGB is judged as three bands and returns RGB.
                numBands = (ushort)(numBands - 1);
            }
            // Checked before the color-space switch, so more than four non-alpha bands give
            // Multiband whatever the color space is, even unknown.
            if (numBands > 4)
            {
                return ColorSpaceENUM.Multiband;
            }
            // This split relies on the enum's ordering: RGBK and the values below it go to the
            // first switch and the rest to the second. Values unlisted in either switch fall
            // through to None at the end.
            if (lTIColorSpaceWithoutAlpha <= LTIColorSpace.RGBK)
            {
                switch (lTIColorSpaceWithoutAlpha)
                {
                    // RGBK is reported as RGB with correlated colors, without a band-count check.
                    case LTIColorSpace.RGBK:
                        {
                            *colorsCorrelated = true;
                            return ColorSpaceENUM.RGB;
                        }
                    case LTIColorSpace.unknownColorSpace:
                        {
                            return ColorSpaceENUM.None;
                        }
                    case LTIColorSpace.Grayscale:
                        {
                            // Grayscale with two to four bands is treated as Multiband.
                            return (int)numBands <= 1 ? ColorSpaceENUM.GRAYSCALE : ColorSpaceENUM.Multiband;
                        }
                    case LTIColorSpace.RGB:
                        {
                            *colorsCorrelated = true;
                            // RGB with three or fewer bands maps to RGB here.
                            return (int)numBands <= 3 ? ColorSpaceENUM.RGB : ColorSpaceENUM.Multiband;
                        }
                    case LTIColorSpace.YIQ:
                        {
                            return ColorSpaceENUM.None;
                        }
                }
            }
            else
            {
                switch (lTIColorSpaceWithoutAlpha)
                {
                    // CMYK is returned without a band-count check and leaves colorsCorrelated
                    // false.
                    case LTIColorSpace.CMYK:
                        {
                            return ColorSpaceENUM.CMYK;
                        }
                    case LTIColorSpace.YIQK:
                        {
                            return ColorSpaceENUM.None;
                        }
                    case LTIColorSpace.Multispectral:
                        {
                            return ColorSpaceENUM.Multiband;
                        }
                }
            }
            return ColorSpaceENUM.None;
        }

        /// <summary>
        /// Both conversions are plain numeric casts that assume the two enums declare the same
        /// values; nothing is mapped or checked here.
        /// </summary>
        internal static OutputFormatENUM OutputFormatManaged(TelveLix.EncodeProps.OutputFormatENUM of)
        {
            return (OutputFormatENUM)of;
        }

        internal static TelveLix.EncodeProps.OutputFormatENUM OutputFormatNative(OutputFormatENUM of)
        {
            return (TelveLix.EncodeProps.OutputFormatENUM)of;
        }

        /// <summary>
        /// Wraps the native pointer as IntPtr; this method neither frees nor tracks it.
        /// </summary>
        public static unsafe System.IntPtr GetSharedRuntimeIntelligenceInstance()
        {
            return new System.IntPtr(NativeMethods.GetSharedRuntimeIntelligence());
        }

        public static string GetGeoAppDir()
        {
            // Application.ExecutablePath is the running executable, so these paths follow the host
            // program's install folder, not the working directory.
            return Path.GetDirectoryName(Application.ExecutablePath);
        }

        public static string GetGeoCommandLinePath()
        {
            return Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "mrsidgeoencoder.exe");
        }

        public static string GetLicensePreferencePath()
        {
            return Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "lic_pref");
        }

        public static string GetRainbowLicensePath()
        {
            // An LSERVRC environment variable that is set and non-empty overrides the default file
            // beside the executable; an empty value counts as unset.
            string environmentVariable = Environment.GetEnvironmentVariable("LSERVRC");
            if (String.IsNullOrEmpty(environmentVariable))
            {
                environmentVariable = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "lservrc");
            }
            return environmentVariable;
        }

        /// <summary>
        /// Returns the application data directory + version.
        /// </summary>
        public static string GetApplicationDataDir()
        {
            // Only builds the path and does not create the folder, unlike
            // GetVersionedMyDocumentsDir.
            return Path.Combine(
                Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData),
                "TelveLix", "GeoExpress", "10.0.0");
        }

        /// <summary>
        /// Returns the My Documents directory + version. Creates subdir if it does not exist.
        /// </summary>
        public static string GetVersionedMyDocumentsDir(string subdir)
        {
            string dir;

            string dir2 = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            dir = Path.Combine(dir2, "TelveLix", "GeoExpress", "10.0.0");

            // A null or empty subdir returns the versioned base folder itself.
            if (!String.IsNullOrEmpty(subdir))
                dir = Path.Combine(dir, subdir);

            // CreateDirectory does nothing for an existing folder. Any failure is swallowed, so
            // the returned path may not exist and callers must cope with that.
            try
            {
                Directory.CreateDirectory(dir);
            }
            catch (Exception)
            {
            }
            return dir;
        }
    }
}
