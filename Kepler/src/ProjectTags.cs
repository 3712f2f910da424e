/*
 * Holds the project's version numbers and the fixed strings used as tag and element names for
 * legacy metadata and for the project's XML format, all as static members read without an
 * instance.
 */
using System;

namespace Kepler
{
    public class ProjectTags
    {
        /// <summary>
        /// The private constructor keeps the class from being instantiated, so its members are
        /// reached only through the class name.
        /// </summary>
        private ProjectTags()
        {
        }

        public static string GetProjectVersionString()
        {
            // Builds the string from the literals 9 and 5, not from MAJORVERSION and MINORVERSION,
            // so it reads "9.5" whatever those fields hold; REVISION never appears in it.
            return String.Format("{0}.{1}", 9, 5);
        }

        //Project version information
        public static int MAJORVERSION = 9;
        public static int MINORVERSION = 5;
        public static int REVISION = 0;

        //Project defaults constants
        public static int INDENTSIZE = 2;

        // Legacy tags.  These are preserved for backward-compatibility with the old CreateJ2KImage metadata block
        public static String LEGACYTAG_COMPANYNAME = "COMPANY_NAME";
        public static String LEGACYTAG_COPYRIGHT = "COPYRIGHT";
        public static String LEGACYTAG_CREDIT = "CREDIT";
        public static String LEGACYTAG_SUMMARY = "SUMMARY";
        public static String LEGACYTAG_KEYWORDS = "KEYWORDS";
        public static String LEGACYTAG_COMMENTS = "COMMENTS";
        public static String LEGACYTAG_IMAGEID = "IMAGE_ID";
        public static String LEGACYTAG_IMAGINGDATE = "IMAGING_DATE";
        public static String LEGACYTAG_IMAGINGTIME = "IMAGING_TIME";
        public static String LEGACYTAG_SOURCEDEVICE = "SOURCE_DEVICE";
        public static String LEGACYTAG_SCANINFO = "SCAN_INFO";
        public static String LEGACYTAG_GEOGRAPHICLOCATION = "GEOGRAPHIC_LOCATION";

        //XML Project specific tags
        public static String XML_FILEHEADER = "<?xml version='1.0' encoding='utf-8'?>";
        public static String XMLTAG_PROJECT = "KeplerProject";
        public static String XMLTAG_VERSION = "Version";
        public static String XMLTAG_JOB = "Job";
        public static String XMLTAG_SETTINGS = "Settings";
        public static String XMLTAG_SOURCE = "Source";
        public static String XMLTAG_SINK = "Sink";
        public static String XMLTAG_PROPERTY = "Property";
        public static String XMLTAG_OBJECT = "Object";
        public static String XMLTAG_NAME = "Name";
        public static String XMLTAG_VALUE = "Value";
        public static String XMLTAG_TYPE = "Type";
        public static String XMLTAG_FORMAT = "Format";
        public static String XMLTAG_PATH = "Path";
        public static String XMLTAG_FIELDINFO = "FieldInfo";
        public static String XMLTAG_OUTPUT = "Output";
        public static String XMLTAG_WKT = "WKT";
        public static String XMLTAG_CRSNAME = "CRSName";
    }
}
