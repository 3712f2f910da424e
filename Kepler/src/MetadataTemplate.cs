using System;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using TelveLix;

namespace Kepler
{
    /// <summary>
    /// Manages and encapsulates a metadata template. 
    /// </summary>    
    public partial class MetadataTemplate : IDisposable
    {
        /// <summary>
        /// How to dispose of me.
        /// </summary>    
        protected virtual void Dispose(bool disposing)
        {
            // The native props are released only on the Dispose(true) path; nothing is freed when
            // disposing is false.
            if (disposing)
            { // release mgd & unmgd obj
                CleanUpMetadataProps();
            }
        }
        /// <summary>
        /// To be called by client to explicitly release me.
        /// </summary>    
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Constructor.
        /// </summary>        
        unsafe public MetadataTemplate()
        {
            m_pMetadataProps = null;
            m_stDisplayName = "";
        }

        /// <summary>
        /// Releases the metadata props we hold.
        /// </summary>
        unsafe private void CleanUpMetadataProps()
        {
            if (m_pMetadataProps != null)
            {
                // The props' contents are cleaned out first, while the block that refers to them
                // is still allocated; only then is the block deleted.
                NativeMethods.cs_MetadataPropsCleanOutProps((IntPtr)m_pMetadataProps);
                NativeMethods.delete((IntPtr)m_pMetadataProps);
            }
            // Nulling the pointer makes later calls, including a second Dispose, do nothing.
            m_pMetadataProps = null;
        }

        /// <summary>
        /// Copies the content of ourselves into the given object.
        /// </summary>
        unsafe public bool CopyTo(ref MetadataTemplate target)
        {
            if (target == null)
                return false;
            // SetMetadataProps makes a separate native copy, so each template owns and frees its
            // own props.
            target.SetMetadataProps(m_pMetadataProps);
            target.SetDisplayName(m_stDisplayName);
            return true;
        }

        /// <summary>
        /// Reads the template from the given file.
        /// </summary>
        unsafe public StatusENUM LoadMetadataTemplate(string stFile, ref string stError)
        {
            // Must have a valid file
            if (stFile == null || stFile.Length == 0)
                return StatusENUM.GX_ERROR;

            // Must be a valid, clean, metadata props
            if (m_pMetadataProps != null)
            {
                // The held props are freed before the file is even checked, so any failed load
                // leaves this template with no props.
                NativeMethods.cs_MetadataPropsCleanOutProps((IntPtr)m_pMetadataProps);
                NativeMethods.delete((IntPtr)m_pMetadataProps);
            }
            m_pMetadataProps = null;

            // Must have the file on disk (Yes, this could cause other failures, but
            // it is not our problem.). This also sets the error message if needed.
            if (MetadataFileExists(stFile) == false)
            {
                // A null stError means the caller wants no message. Every error path in this class
                // checks this before writing one.
                if (stError != null)
                    stError = String.Format("{0}\n\n{1}", Strings.GetString("ERROR_METADATATEMPLATE_FILE_DOESNT_EXIST"), stFile);
                return StatusENUM.GX_ERROR;
            }

            // Read the file
            StatusENUM status = default(StatusENUM);
            XmlTextReader reader = null;
            String stFileVersion = null;
            string[] siVersionParts = null;
            Exception e = null;
            try
            {
                // The file is opened for reading only, and a failure to open it is reported
                // through the catch below.
                FileStream fs = new FileStream(stFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                reader = new XmlTextReader(fs);
                // Skipping whitespace nodes keeps Read landing on elements and end tags.
                reader.WhitespaceHandling = WhitespaceHandling.None;
                // With no resolver, external DTDs and entities are not fetched while parsing.
                reader.XmlResolver = null;

                // Parse the file one node at a time.
                bool bValidFile = false;
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        // Elements before the root are skipped. The first element with the root
                        // name (compared case-sensitively) decides the outcome, and the loop
                        // always breaks after it.
                        if (String.Compare(reader.Name, XML_ROOT) != 0)
                            continue;
                        bValidFile = true;   

                        // Validate the project version
                        stFileVersion = reader.GetAttribute(XML_VERSION);
                        bool bVersionGood = false;
                        // A missing or empty Version attribute leaves bVersionGood false, so the
                        // file is rejected as unsupported.
                        if (stFileVersion != null && stFileVersion.Length > 0)
                        {
                            char[] splitter = ".".ToCharArray();
                            siVersionParts = stFileVersion.Split(splitter, 3); // assuming sub-sub version at most, need expand otherwise!
                            Int16 fromMajVersion = 0;
                            Int16 fromMinVersion = 0;
                            Int16 fromSubMinVersion = 0;
                            if (siVersionParts.Length > 0)
                                fromMajVersion = Convert.ToInt16(siVersionParts[0]);
                            if (siVersionParts.Length > 1)
                                fromMinVersion = Convert.ToInt16(siVersionParts[1]);
                            if (siVersionParts.Length > 2)
                                fromSubMinVersion = Convert.ToInt16(siVersionParts[2]);

                            // Accepts any major version below 9, any 9.x with minor below 5, and
                            // 9.5 only when its third part is 0 or absent. For example "8.2",
                            // "9.4.7" and "9.5" load, while "9.5.1", "9.6" and "10.0" are
                            // rejected.
                            if (fromMajVersion == 9)
                            {
                                if (fromMinVersion < 5)
                                    bVersionGood = true;
                                else if (fromMinVersion == 5 && fromSubMinVersion <= 0)
                                    bVersionGood = true;
                            }
                            else if (fromMajVersion < 9)
                            {
                                bVersionGood = true;
                            }
                        }

                        // Determine the status
                        if (bVersionGood == true)
                        {
                            // ReadMetadataFile continues from the reader positioned on the root
                            // element, and its status becomes the result of the load.
                            status = ReadMetadataFile(reader, ref stError);
                            break;
                        }
                        if (stFileVersion == null)
                            stFileVersion = "???";
                        // The message shows "???" when the root carries no version.
                        if (stError != null)
                            stError = String.Format("{0}: {1}", Strings.GetString("ERROR_METADATATEMPLATE_UNSUPPORTED_VERSION"), stFileVersion);
                        break;
                    }
                    else if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        if (String.Compare(reader.Name, XML_ROOT) == 0)
                        {
                            status = StatusENUM.GX_OK;
                            break;
                        }
                    }
                }
                reader.Close();
                fs.Close();

                // The file was not a valid project file
                if (bValidFile == false)
                {
                    if (stError != null)
                        stError = String.Format("{0}\n\n{1}", Strings.GetString("ERROR_METADATATEMPLATE_FILE_NOTVALID"), stFile);
                    status = StatusENUM.GX_ERROR;
                }
            }
            catch (Exception err)
            {
                // Any exception while opening or parsing, including version conversion, becomes
                // GX_ERROR, with the exception text as the message.
                e = err;
                // Inform user if asked and then return false
                if (stError != null)
                    stError = String.Copy(e.Message);
                status = StatusENUM.GX_ERROR;
            }
            return status;
        }

        /// <summary>
        /// Writes the template into the given file.
        /// </summary>
        public StatusENUM SaveMetadataTemplate(string stFile, ref string stError)
        {
            // Init
            StatusENUM status = StatusENUM.GX_ERROR;
            Exception e1 = null;
            Exception e2 = null;
            Exception e3 = null;
            FileStream fs = null;
            StreamWriter writer = null;

            // Attempt to create the file for writing
            try
            {
                // FileMode.Create truncates an existing file. Together with the deletes on failure
                // below, a failed save removes the previous template at this path.
                fs = new FileStream(stFile, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
            }
            catch (Exception e)
            {
                e1 = e;
                // Inform user if asked
                if (stError != null)
                    stError = String.Format("{0}\n\n{1}", Strings.GetString("ERROR_METADATATEMPLATE_COULDNT_SAVE_FILE"), e1.Message);
                return StatusENUM.GX_ERROR;
            }

            // Create a stream writer which will help us write to the file
            writer = null;
            try
            {
                writer = new StreamWriter(fs);
                // AutoFlush pushes each written line through to the file stream at once.
                writer.AutoFlush = true;
            }
            catch (Exception e)
            {
                e2 = e;
                // Clean-up our failed attempt
                fs.Close();
                writer.Close();
                File.Delete(stFile);
                if (writer != null)
                    writer.Dispose();
                if (fs != null)
                    fs.Dispose();
                // Inform user if asked
                if (stError != null)
                    stError = String.Format("{0}\n\n{1}", Strings.GetString("ERROR_METADATATEMPLATE_COULDNT_SAVE_FILE"), e2.Message);
                return StatusENUM.GX_ERROR;
            }

            // Now write the template to the file.
            try
            {
                // Header
                writer.WriteLine(ProjectTags.XML_FILEHEADER);
                // Comments
                WriteFileComments(writer);
                // Root
                writer.WriteLine("<{0} {1}='{2}'>", XML_ROOT, XML_VERSION, ProjectTags.GetProjectVersionString());

                // Write the metadata
                StatusENUM writeStatus = WriteMetadataFile(writer, ref stError);
                // On a metadata write failure the partial file is deleted, and WriteMetadataFile's
                // status and message are passed back unchanged.
                if (writeStatus != StatusENUM.GX_OK)
                {
                    fs.Close();
                    writer.Close();
                    File.Delete(stFile);
                    if (writer != null)
                        writer.Dispose();
                    if (fs != null)
                        fs.Dispose();
                    return writeStatus;
                }
                
                // Finish
                writer.WriteLine("</{0}>", XML_ROOT);
                writer.Close();
                fs.Close();
                if (writer != null)
                    writer.Dispose();
                if (fs != null)
                    fs.Dispose();

                // Success
                status = StatusENUM.GX_OK;
            }
            catch (Exception e)
            {
                e3 = e;
                // Clean-up our failed attempt
                fs.Close();
                writer.Close();
                File.Delete(stFile);
                if (writer != null)
                    writer.Dispose();
                if (fs != null)
                    fs.Dispose();
                // Inform user if asked
                if (stError != null)
                    stError = String.Format("{0}\n\n{1}", Strings.GetString("ERROR_METADATATEMPLATE_COULDNT_SAVE_FILE"), e3.Message);
                return StatusENUM.GX_ERROR;
            }

            // Success
            return status;
        }
        
        /// <summary>
        /// Get the suggested directory into which to store metadata_template files.
        /// </summary>
        public static string GetMetadataTemplateFolder()
        {
            return GxUtils.GetVersionedMyDocumentsDir(METADATA_TEMPLATE_FOLDER);
        }

        /// <summary>
        /// Get the file extension for metadata tempate files.
        /// </summary>
        public static string GetFileExtension()
        {
            // The extension includes the leading dot.
            return ".xml";
        }

        /// <summary>
        /// Sets this template.
        /// </summary>
        unsafe public void SetMetadataProps(MetadataProps* props)
        {
            // Clean-up old stuff
            if (m_pMetadataProps != null)
            {
                NativeMethods.cs_MetadataPropsCleanOutProps((IntPtr)m_pMetadataProps);
                NativeMethods.delete((IntPtr)m_pMetadataProps);
            }
            m_pMetadataProps = null;

            // To be cleaned up
            MetadataProps* pNewMetadataProperties = null;
            if (props != null)
            {
                // Create one empty
                MetadataProps* pAllocated = (MetadataProps*)NativeMethods.@new((uint)sizeof(MetadataProps));
                bool bCopied = false;
                try
                {
                    // Copy the props into that
                    if (pAllocated != null)
                        pNewMetadataProperties = (MetadataProps*)NativeMethods.cs_MetadataPropsCopy((IntPtr)pAllocated, (IntPtr)props);
                    else
                        pNewMetadataProperties = null;
                    bCopied = true;
                }
                finally
                {
                    // bCopied is set only after the copy call returns. If that call throws, the
                    // raw block is freed here instead of leaking.
                    if (!bCopied)
                        NativeMethods.delete((IntPtr)pAllocated);
                }
            }
            // A null props, a failed allocation or a null copy result all leave the template
            // holding no props.
            m_pMetadataProps = pNewMetadataProperties;
        }

        /// <summary>
        /// Returns this template
        /// </summary>
        unsafe public MetadataProps* GetMetadataProps()
        {
            // The pointer stays owned by this object. It must not be freed by the caller, and it
            // is invalid after the next set, load or Dispose.
            return m_pMetadataProps;
        }

        /// <summary>
        /// Sets the displayed name
        /// </summary>
        public void SetDisplayName(string stName)
        {
            // A null name is stored as empty, so GetDisplayName never returns null.
            if (stName == null)
                m_stDisplayName = "";
            else
                m_stDisplayName = String.Copy(stName);
        }

        /// <summary>
        /// Gets the displayed name
        /// </summary>
        public string GetDisplayName()
        {
            return m_stDisplayName;
        }

        /// <summary>
        /// Returns the props this template holds, creating empty ones (no user tags, no image tags
        /// set) when it holds none.
        /// </summary>
        unsafe public MetadataProps* GetOrCreateMetadataProps()
        {
            if (m_pMetadataProps == null)
            {
                m_pMetadataProps = (MetadataProps*)NativeMethods.@new((uint)sizeof(MetadataProps));
                NativeEngine.MetadataPropsState props = m_pMetadataProps->getProps();
                // NaN marks an image tag that is not set, a null WKT a CRS that is not set.
                props.Wkt = null;
                props.XOrigin = props.YOrigin = props.XRes = props.YRes = double.NaN;
                props.XRot = props.YRot = props.DRMin = props.DRMax = double.NaN;
            }
            return m_pMetadataProps;
        }

        /// <summary>
        /// The template as the text of its file, the form in which a job keeps its metadata among
        /// its encode settings.
        /// </summary>
        public string GetMetadataText()
        {
            string stError = null;
            using (StringWriter writer = new StringWriter())
            {
                writer.WriteLine("<{0} {1}='{2}'>", XML_ROOT, XML_VERSION, ProjectTags.GetProjectVersionString());
                WriteMetadataFile(writer, ref stError);
                writer.WriteLine("</{0}>", XML_ROOT);
                return writer.ToString();
            }
        }

        /// <summary>
        /// Replaces the template with the one in text that GetMetadataText made.
        /// </summary>
        unsafe public StatusENUM SetMetadataText(string stText)
        {
            string stError = null;
            SetMetadataProps(null);
            using (XmlTextReader reader = new XmlTextReader(new StringReader(stText)))
            {
                reader.XmlResolver = null;
                reader.MoveToContent();
                return ReadMetadataFile(reader, ref stError);
            }
        }

        /// <summary>
        /// Reads the template's elements, from the root element to its end, into new props.
        /// </summary>
        unsafe private StatusENUM ReadMetadataFile(XmlTextReader reader, ref string stError)
        {
            GetOrCreateMetadataProps();
            NativeEngine.MetadataPropsState props = m_pMetadataProps->getProps();
            System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.InvariantCulture;
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.EndElement && String.Compare(reader.Name, XML_ROOT) == 0)
                    return StatusENUM.GX_OK;
                if (reader.NodeType != XmlNodeType.Element)
                    continue;
                string stName = reader.Name;
                if (stName == XML_USER)
                    props.UserTags.Add(new System.Collections.Generic.KeyValuePair<string, string>(
                        reader.GetAttribute(XML_USER_NAME), reader.GetAttribute(XML_USER_VALUE) ?? ""));
                else if (stName == XML_DISPLAY_NAME)
                    SetDisplayName(reader.ReadString());
                else if (stName == XML_IMAGE_WKT)
                    props.Wkt = reader.ReadString();
                else if (stName == XML_IMAGE_XORIGIN)
                    props.XOrigin = Double.Parse(reader.ReadString(), ci);
                else if (stName == XML_IMAGE_YORIGIN)
                    props.YOrigin = Double.Parse(reader.ReadString(), ci);
                else if (stName == XML_IMAGE_XRES)
                    props.XRes = Double.Parse(reader.ReadString(), ci);
                else if (stName == XML_IMAGE_YRES)
                    props.YRes = Double.Parse(reader.ReadString(), ci);
                else if (stName == XML_IMAGE_XROT)
                    props.XRot = Double.Parse(reader.ReadString(), ci);
                else if (stName == XML_IMAGE_YROT)
                    props.YRot = Double.Parse(reader.ReadString(), ci);
                else if (stName == XML_IMAGE_DRMIN)
                    props.DRMin = Double.Parse(reader.ReadString(), ci);
                else if (stName == XML_IMAGE_DRMAX)
                    props.DRMax = Double.Parse(reader.ReadString(), ci);
            }
            // The file ended before the root was closed.
            if (stError != null)
                stError = Strings.GetString("ERROR_METADATATEMPLATE_FILE_NOTVALID");
            return StatusENUM.GX_ERROR;
        }

        /// <summary>
        /// Writes the display name, the user tags and the image tags that are set, one element
        /// each, inside the root element.
        /// </summary>
        unsafe private StatusENUM WriteMetadataFile(TextWriter writer, ref string stError)
        {
            writer.WriteLine("  <{0}>{1}</{0}>", XML_DISPLAY_NAME, System.Security.SecurityElement.Escape(m_stDisplayName));
            if (m_pMetadataProps == null)
                return StatusENUM.GX_OK;
            NativeEngine.MetadataPropsState props = m_pMetadataProps->getProps();
            foreach (System.Collections.Generic.KeyValuePair<string, string> tag in props.UserTags)
                writer.WriteLine("  <{0} {1}='{2}' {3}='{4}'/>", XML_USER, XML_USER_NAME, System.Security.SecurityElement.Escape(tag.Key),
                    XML_USER_VALUE, System.Security.SecurityElement.Escape(tag.Value));
            if (props.Wkt != null)
                writer.WriteLine("  <{0}>{1}</{0}>", XML_IMAGE_WKT, System.Security.SecurityElement.Escape(props.Wkt));
            string[] arrNames = { XML_IMAGE_XORIGIN, XML_IMAGE_YORIGIN, XML_IMAGE_XRES, XML_IMAGE_YRES, XML_IMAGE_XROT, XML_IMAGE_YROT, XML_IMAGE_DRMIN, XML_IMAGE_DRMAX };
            double[] arrValues = { props.XOrigin, props.YOrigin, props.XRes, props.YRes, props.XRot, props.YRot, props.DRMin, props.DRMax };
            for (int i = 0; i < arrNames.Length; i++)
            {
                if (!Double.IsNaN(arrValues[i]))
                    writer.WriteLine("  <{0}>{1}</{0}>", arrNames[i], arrValues[i].ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            }
            return StatusENUM.GX_OK;
        }

        /// <summary>
        /// Returns true if the file exists
        /// </summary>
        private bool MetadataFileExists(string stFile)
        {
            // A null or empty path is reported as missing without touching the disk.
            if (stFile != null && stFile.Length > 0)
            {
                bool bExists = true;
                try
                {
                    bExists = File.Exists(stFile);                
                }
                catch (Exception)
                {
                    // Could not do that...so we assume it
                    // does not exist
                    bExists = false;
                }
                return bExists;
            }
            else 
            {
                return false;
            }
        }

        /// <summary>
        /// Write the comment headr at the beginning of our file.
        /// </summary>
        private void WriteFileComments(StreamWriter writer)
        {
            string dateString = null;
            Exception e = null;
            if (writer != null)
            {
                // Protect
                try
                {
                    // Boiler-plate description
                    writer.WriteLine(XML_FILECOMMENT);
                    // Now the date
                    DateTime today = DateTime.Now;
                    // "f" gives the long date with short time in the current culture.
                    dateString = today.ToString("f");
                    writer.WriteLine("<!-- {0}: {1} -->", Strings.GetString("MODIFIED"), dateString);
                    writer.WriteLine("");
                }
                catch (Exception ex)
                {
                    e = ex;
                }
            }
        }

        // Members
        private static string METADATA_TEMPLATE_FOLDER = "metadata";
        private static string XML_FILECOMMENT = "<!-- GeoExpress Metadata Template File -->";
        private static string XML_ROOT = "GeoEncoderMetadataTemplate";
        private static string XML_VERSION = "Version";
        private static string XML_DISPLAY_NAME = "DisplayName";
        private static string XML_USER = "User";
        private static string XML_USER_NAME = "name";
        private static string XML_USER_VALUE = "value";
        private static string XML_IMAGE_WKT = "WKT";
        private static string XML_IMAGE_XORIGIN = "XOrigin";
        private static string XML_IMAGE_YORIGIN = "YOrigin";
        private static string XML_IMAGE_XRES = "XRes";
        private static string XML_IMAGE_YRES = "YRes";
        private static string XML_IMAGE_XROT = "XRot";
        private static string XML_IMAGE_YROT = "YRot";
        private static string XML_IMAGE_DRMIN = "DRMin";
        private static string XML_IMAGE_DRMAX = "DRMax";

        /// <summary>
        /// Owned by this instance and freed through CleanUpMetadataProps; null means no props are
        /// held.
        /// </summary>
        unsafe private MetadataProps* m_pMetadataProps;
        private string m_stDisplayName;
    }
}
