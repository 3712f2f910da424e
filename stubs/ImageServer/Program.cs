// Stand-in for the image server (Express Server) that Kepler browses and publishes to. It serves a folder:
// each subfolder of the root is a catalog, their subfolders are folders, files are images or documents.
//   GET  /telvelix/iserv/browse                   the catalogs
//   GET  /telvelix/iserv/browse?cat=C&folder=/a/b the folders, images and documents of a catalog (folder)
//   POST /telvelix/iserv/publish                  multipart upload: fields cat, folder, replace, srid, file
// Every reply is <ImageServer version=".."><Response><Status>OK|text</Status>[ContentList..]</Response></ImageServer>.
// Start: mono ImageServer.exe --port 8080 --root <folder> [--srs EPSG:n] [--upload-limit n] [--user u --password p]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

namespace ImageServer
{
    internal static class Program
    {
        private const string Version = "1.0";
        private static string s_root;
        private static string s_srs = "";
        private static int s_uploadLimit;
        private static string s_user, s_password;

        private static readonly HashSet<string> s_imageExtensions = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            ".sid", ".jp2", ".j2k", ".j2c", ".jpx", ".ntf", ".nitf", ".tif", ".tiff", ".las", ".laz"
        };

        private static int Main(string[] args)
        {
            int port = 8080;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--root": s_root = Path.GetFullPath(args[i + 1]); break;
                    case "--srs": s_srs = args[i + 1]; break;
                    case "--upload-limit": s_uploadLimit = int.Parse(args[i + 1]); break;
                    case "--user": s_user = args[i + 1]; break;
                    case "--password": s_password = args[i + 1]; break;
                    default: return Usage();
                }
            }
            if (s_root == null || !Directory.Exists(s_root))
                return Usage();

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            listener.Prefixes.Add(string.Format("http://localhost:{0}/", port));
            listener.Start();
            Console.WriteLine("Image server on 127.0.0.1:{0}, serving {1}", port, s_root);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Handle(context);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("{0} {1}: {2}", context.Request.HttpMethod, context.Request.Url, ex.Message);
                    try { Reply(context, 500, ex.Message, null); } catch (Exception) { }
                }
            }
        }

        private static int Usage()
        {
            Console.Error.WriteLine("usage: ImageServer.exe --port N --root <existing folder> [--srs EPSG:n] [--upload-limit n] [--user u --password p]");
            return 2;
        }

        private static void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            Console.WriteLine("{0} {1}", request.HttpMethod, request.Url.PathAndQuery);
            if (!Authorized(request))
            {
                context.Response.AddHeader("WWW-Authenticate", "Basic realm=\"ImageServer\"");
                Reply(context, 401, "Unauthorized", null);
                return;
            }
            string path = request.Url.AbsolutePath.TrimEnd('/');
            if (path == "/telvelix/iserv/browse" && request.HttpMethod == "GET")
                Browse(context);
            else if (path == "/telvelix/iserv/publish" && request.HttpMethod == "POST")
                Publish(context);
            else
                Reply(context, 404, "NotFound", null);
        }

        private static bool Authorized(HttpListenerRequest request)
        {
            if (string.IsNullOrEmpty(s_user))
                return true;
            string header = request.Headers["Authorization"];
            if (header == null || !header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
                return false;
            string pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim()));
            return pair == s_user + ":" + s_password;
        }

        /// <summary>The folder of a catalog (and folder below it) inside the root; null when it leaves the root.</summary>
        private static string Resolve(string catalog, string folder)
        {
            if (string.IsNullOrEmpty(catalog))
                return null;
            string relative = catalog + "/" + (folder ?? "").Trim('/');
            foreach (string part in relative.Split('/', '\\'))
            {
                if (part == "..")
                    return null;
            }
            string full = Path.GetFullPath(Path.Combine(s_root, relative.TrimEnd('/')));
            return full.StartsWith(s_root + Path.DirectorySeparatorChar, StringComparison.Ordinal) ? full : null;
        }

        private static void Browse(HttpListenerContext context)
        {
            string catalog = context.Request.QueryString["cat"];
            string folder = context.Request.QueryString["folder"];
            if (catalog == null)
            {
                Reply(context, 200, "OK", writer =>
                {
                    writer.WriteStartElement("ContentList");
                    writer.WriteAttributeString("type", "catalog");
                    foreach (string dir in Sorted(Directory.GetDirectories(s_root)))
                    {
                        writer.WriteStartElement("Item");
                        writer.WriteAttributeString("name", Path.GetFileName(dir));
                        writer.WriteAttributeString("srs", s_srs);
                        writer.WriteAttributeString("georgn", "");
                        writer.WriteStartElement("Property");
                        writer.WriteAttributeString("name", "UploadConstraint");
                        writer.WriteString(s_uploadLimit.ToString());
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                });
                return;
            }
            string dirPath = Resolve(catalog, folder);
            if (dirPath == null || !Directory.Exists(dirPath))
            {
                Reply(context, 404, "CatalogNotFound", null);
                return;
            }
            Reply(context, 200, "OK", writer =>
            {
                writer.WriteStartElement("ContentList");
                writer.WriteAttributeString("type", "folder");
                foreach (string dir in Sorted(Directory.GetDirectories(dirPath)))
                {
                    writer.WriteStartElement("Folder");
                    writer.WriteAttributeString("name", Path.GetFileName(dir));
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                List<string> files = Sorted(Directory.GetFiles(dirPath));
                foreach (string type in new[] { "image", "document" })
                {
                    writer.WriteStartElement("ContentList");
                    writer.WriteAttributeString("type", type);
                    foreach (string file in files)
                    {
                        if (s_imageExtensions.Contains(Path.GetExtension(file)) != (type == "image"))
                            continue;
                        writer.WriteStartElement("Item");
                        writer.WriteAttributeString("name", Path.GetFileName(file));
                        writer.WriteAttributeString("srs", s_srs);
                        writer.WriteAttributeString("georgn", "");
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
            });
        }

        private static void Publish(HttpListenerContext context)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            string fileName = null;
            byte[] fileData = null;
            string contentType = context.Request.ContentType ?? "";
            int at = contentType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
            if (at < 0)
            {
                Reply(context, 400, "Not a multipart request", null);
                return;
            }
            byte[] body;
            using (MemoryStream buffer = new MemoryStream())
            {
                context.Request.InputStream.CopyTo(buffer);
                body = buffer.ToArray();
            }
            foreach (Part part in Parts(body, contentType.Substring(at + 9).Trim('"')))
            {
                if (part.FileName != null)
                {
                    fileName = part.FileName;
                    fileData = part.Data;
                }
                else if (part.Name != null)
                    fields[part.Name] = Encoding.UTF8.GetString(part.Data);
            }

            string catalog, folder, replace, srid;
            fields.TryGetValue("cat", out catalog);
            fields.TryGetValue("folder", out folder);
            fields.TryGetValue("replace", out replace);
            fields.TryGetValue("srid", out srid);
            string dirPath = Resolve(catalog, folder);
            if (dirPath == null || !Directory.Exists(Resolve(catalog, null)))
            {
                Reply(context, 200, "CatalogNotFound", null);
                return;
            }
            if (fileData == null || string.IsNullOrEmpty(Path.GetFileName(fileName)))
            {
                Reply(context, 200, "No file in the upload", null);
                return;
            }
            int catalogSrid, imageSrid;
            if (s_srs.StartsWith("EPSG:", StringComparison.OrdinalIgnoreCase) && int.TryParse(s_srs.Substring(5), out catalogSrid)
                && int.TryParse(srid, out imageSrid) && imageSrid != 0 && imageSrid != catalogSrid)
            {
                Reply(context, 200, "SrsMismatch", null);
                return;
            }
            Directory.CreateDirectory(dirPath);
            string target = Path.Combine(dirPath, Path.GetFileName(fileName));
            if (File.Exists(target) && replace != "true")
            {
                Reply(context, 200, "File already exists: " + Path.GetFileName(fileName), null);
                return;
            }
            File.WriteAllBytes(target, fileData);
            Reply(context, 200, "OK", null);
        }

        private class Part
        {
            public string Name, FileName;
            public byte[] Data;
        }

        /// <summary>The parts of a multipart/form-data body.</summary>
        private static IEnumerable<Part> Parts(byte[] body, string boundary)
        {
            byte[] delimiter = Encoding.ASCII.GetBytes("--" + boundary);
            int pos = IndexOf(body, delimiter, 0);
            while (pos >= 0)
            {
                int start = pos + delimiter.Length;
                if (start + 1 < body.Length && body[start] == '-' && body[start + 1] == '-')
                    yield break;
                int next = IndexOf(body, delimiter, start);
                if (next < 0)
                    yield break;
                int headerEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), start);
                if (headerEnd < 0 || headerEnd > next)
                    yield break;
                string headers = Encoding.UTF8.GetString(body, start, headerEnd - start);
                int dataStart = headerEnd + 4;
                int dataEnd = next - 2;   // the CRLF before the delimiter
                Part part = new Part { Data = new byte[Math.Max(0, dataEnd - dataStart)] };
                Array.Copy(body, dataStart, part.Data, 0, part.Data.Length);
                part.Name = HeaderParameter(headers, "name");
                part.FileName = HeaderParameter(headers, "filename");
                yield return part;
                pos = next;
            }
        }

        /// <summary>The quoted value of a Content-Disposition parameter (name, filename); null when absent.</summary>
        private static string HeaderParameter(string headers, string name)
        {
            foreach (string separator in new[] { " ", ";" })
            {
                string key = separator + name + "=\"";
                int at = headers.IndexOf(key, StringComparison.OrdinalIgnoreCase);
                if (at < 0)
                    continue;
                int start = at + key.Length;
                int end = headers.IndexOf('"', start);
                return end < 0 ? null : headers.Substring(start, end - start);
            }
            return null;
        }

        private static int IndexOf(byte[] data, byte[] pattern, int from)
        {
            for (int i = from; i <= data.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j])
                    j++;
                if (j == pattern.Length)
                    return i;
            }
            return -1;
        }

        private static List<string> Sorted(string[] paths)
        {
            List<string> list = new List<string>(paths);
            list.Sort(StringComparer.OrdinalIgnoreCase);
            return list;
        }

        private static void Reply(HttpListenerContext context, int code, string status, Action<XmlWriter> content)
        {
            StringBuilder text = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { Indent = true }))
            {
                writer.WriteStartElement("ImageServer");
                writer.WriteAttributeString("version", Version);
                writer.WriteStartElement("Response");
                writer.WriteElementString("Status", status);
                if (content != null)
                    content(writer);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            byte[] bytes = Encoding.UTF8.GetBytes(text.ToString().Replace("encoding=\"utf-16\"", "encoding=\"utf-8\""));
            context.Response.StatusCode = code;
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
