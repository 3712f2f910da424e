// Stand-in for the maker's LiDAR SDK (TelveLix.LidarSDK, not available): the helper functions
// Kepler's callers use (XML (de)serialisation of layouts, writeability checks). Not the SDK itself.
using System;
using System.IO;
using System.Xml.Serialization;

namespace TelveLix.LidarSDK
{
    public static class Utils
    {
        public static string XmlSerialize(object obj)
        {
            var serializer = new XmlSerializer(obj.GetType());
            var namespaces = new XmlSerializerNamespaces();
            namespaces.Add("", "");
            using (var writer = new StringWriter())
            {
                serializer.Serialize(writer, obj, namespaces);
                return writer.ToString();
            }
        }

        public static T XmlDeSerialize<T>(string xml)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var reader = new StringReader(xml))
            {
                return (T)serializer.Deserialize(reader);
            }
        }

        /// <summary>Null when the file can be created or written, else the reason it cannot.</summary>
        public static string ValidateFileWriteable(string path)
        {
            if (string.IsNullOrEmpty(path))
                return "No output file name is given";
            bool existed = File.Exists(path);
            try
            {
                using (new FileStream(path, FileMode.OpenOrCreate, FileAccess.Write))
                {
                }
                if (!existed)
                    File.Delete(path);
            }
            catch (Exception ex)
            {
                return String.Format("Cannot write {0}: {1}", path, ex.Message);
            }
            return null;
        }

        /// <summary>Null when a file can be written in the folder, else the reason it cannot.</summary>
        public static string ValidateDirectoryWriteable(string path)
        {
            if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
                return String.Format("The folder {0} does not exist", path);
            string probe = Path.Combine(path, Path.GetRandomFileName());
            try
            {
                using (new FileStream(probe, FileMode.CreateNew, FileAccess.Write))
                {
                }
                File.Delete(probe);
            }
            catch (Exception ex)
            {
                return String.Format("Cannot write to {0}: {1}", path, ex.Message);
            }
            return null;
        }
    }
}
