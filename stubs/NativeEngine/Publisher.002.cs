// Stand-in for the engine's native image-server publisher (ExpressServerGUIPublisher), which Kepler's
// publish thread drives: it uploads one image file at a time to the image server named in the
// ExpressServerParams by an HTTP multipart POST to http://<server>/telvelix/iserv/publish (fields cat,
// folder, replace, srid and the file), reports upload progress, and reads the Status of the XML reply
// (<ImageServer><Response><Status>OK</Status></Response></ImageServer>, as MultipartPostRequest reads it).
using System;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using NativeEngine;

public unsafe class ExpressServerGUIPublisher : IDisposable
{
    public enum ExpressServerPublisherStatusENUM
    {
        Success = 0,
        ServerFailure,
        SrsMismatch,
        CatalogNotSet,
        CatalogUploadLimitExceeded,
        PropsNull,
        ServerNotSet,
        SourceFileDoesNotExist
    }

    private readonly ExpressServerParamsState m_props;
    private readonly string m_user;
    private readonly string m_password;
    private readonly int m_targetSRID;
    private readonly int m_uploadLimit;
    private int m_uploaded;
    private IntPtr m_szResponse;

    /// <summary>
    /// A publisher for the target in props (copied), with the credentials, the catalog's SRID and the
    /// number of images the catalog takes at one time (0 for no limit).
    /// </summary>
    public ExpressServerGUIPublisher(TelveLix.ExpressServerParams* props, string user, string password, int targetSRID, int uploadLimit)
    {
        if (props != null)
            m_props = (ExpressServerParamsState)NativeHeap.Clone(props->getParams());
        m_user = user;
        m_password = password;
        m_targetSRID = targetSRID;
        m_uploadLimit = uploadLimit;
    }

    /// <summary>The server's reply text to the last upload as a null-terminated ANSI string (zero when none).</summary>
    public IntPtr GetServerResponse()
    {
        return m_szResponse;
    }

    /// <summary>
    /// Uploads the file. progress gets the percentage sent; isInterrupted is asked between blocks and
    /// stops the upload when it answers true.
    /// </summary>
    public ExpressServerPublisherStatusENUM Publish(string sourceFile, ManagedPublishProgress progress, Func<bool> isInterrupted)
    {
        SetResponse(null);
        if (m_props == null)
            return ExpressServerPublisherStatusENUM.PropsNull;
        if (string.IsNullOrEmpty(m_props.Server))
            return ExpressServerPublisherStatusENUM.ServerNotSet;
        if (string.IsNullOrEmpty(m_props.Catalog))
            return ExpressServerPublisherStatusENUM.CatalogNotSet;
        if (string.IsNullOrEmpty(sourceFile) || !File.Exists(sourceFile))
            return ExpressServerPublisherStatusENUM.SourceFileDoesNotExist;
        if (m_uploadLimit > 0 && m_uploaded >= m_uploadLimit)
            return ExpressServerPublisherStatusENUM.CatalogUploadLimitExceeded;

        string boundary = "#$%^" + DateTime.Now.Ticks.ToString("x");
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(string.Format("http://{0}/telvelix/iserv/publish", m_props.Server));
        request.Method = "POST";
        request.ContentType = "multipart/form-data; boundary=" + boundary;
        request.AllowWriteStreamBuffering = false;
        if (!string.IsNullOrEmpty(m_user))
            request.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(m_user + ":" + m_password));

        try
        {
            MemoryStream head = new MemoryStream();
            WriteField(head, boundary, "cat", m_props.Catalog);
            WriteField(head, boundary, "folder", m_props.Folder);
            WriteField(head, boundary, "replace", m_props.Replace ? "true" : "false");
            WriteField(head, boundary, "srid", m_targetSRID.ToString());
            WriteText(head, string.Format("--{0}\r\nContent-Disposition: form-data; name=\"file\"; filename=\"{1}\"\r\nContent-Type: {2}\r\n\r\n",
                boundary, Path.GetFileName(sourceFile), MimeType(sourceFile)));
            byte[] tail = Encoding.UTF8.GetBytes(string.Format("\r\n--{0}--\r\n", boundary));
            using (FileStream file = File.OpenRead(sourceFile))
            {
                request.ContentLength = head.Length + file.Length + tail.Length;
                using (Stream body = request.GetRequestStream())
                {
                    head.WriteTo(body);
                    byte[] buffer = new byte[65536];
                    long sent = 0;
                    int n;
                    while ((n = file.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        if (isInterrupted != null && isInterrupted())
                        {
                            request.Abort();
                            SetResponse("Publishing canceled");
                            return ExpressServerPublisherStatusENUM.ServerFailure;
                        }
                        body.Write(buffer, 0, n);
                        sent += n;
                        if (progress != null)
                            progress((float)(sent * 100.0 / file.Length));
                    }
                    body.Write(tail, 0, tail.Length);
                }
            }

            string status;
            using (WebResponse response = request.GetResponse())
                status = ReadStatus(response);
            SetResponse(status);
            if (status == "OK")
            {
                m_uploaded++;
                return ExpressServerPublisherStatusENUM.Success;
            }
            if (status == "SrsMismatch")
                return ExpressServerPublisherStatusENUM.SrsMismatch;
            if (status == "UploadLimitExceeded")
                return ExpressServerPublisherStatusENUM.CatalogUploadLimitExceeded;
            return ExpressServerPublisherStatusENUM.ServerFailure;
        }
        catch (WebException ex)
        {
            string text = ex.Message;
            if (ex.Response != null)
            {
                using (ex.Response)
                {
                    string status = ReadStatus(ex.Response);
                    if (!string.IsNullOrEmpty(status))
                        text = status;
                }
            }
            SetResponse(text);
            return ExpressServerPublisherStatusENUM.ServerFailure;
        }
        catch (IOException ex)
        {
            SetResponse(ex.Message);
            return ExpressServerPublisherStatusENUM.ServerFailure;
        }
    }

    private static void WriteField(Stream body, string boundary, string name, string value)
    {
        WriteText(body, string.Format("--{0}\r\nContent-Disposition: form-data; name=\"{1}\"\r\n\r\n{2}\r\n", boundary, name, value ?? ""));
    }

    private static void WriteText(Stream body, string text)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(text);
        body.Write(bytes, 0, bytes.Length);
    }

    private static string MimeType(string file)
    {
        switch (Path.GetExtension(file).ToLowerInvariant())
        {
            case ".sid": return "image/x-mrsid";
            case ".jp2": return "image/jp2";
            case ".j2k":
            case ".j2c": return "image/j2c";
            case ".las":
            case ".laz": return "application/vnd.las";
            default: return "application/octet-stream";
        }
    }

    /// <summary>The text of the first Status element of the reply; the body itself when it is not XML.</summary>
    private static string ReadStatus(WebResponse response)
    {
        string text;
        using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            text = reader.ReadToEnd();
        try
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(text);
            XPathNavigator nav = doc.CreateNavigator();
            return nav.MoveToFollowing("Status", "") ? nav.Value : "";
        }
        catch (XmlException)
        {
            return text;
        }
    }

    private void SetResponse(string text)
    {
        if (m_szResponse != IntPtr.Zero)
            Marshal.FreeHGlobal(m_szResponse);
        m_szResponse = text == null ? IntPtr.Zero : Marshal.StringToHGlobalAnsi(text);
    }

    public void Dispose()
    {
        SetResponse(null);
        GC.SuppressFinalize(this);
    }

    ~ExpressServerGUIPublisher()
    {
        SetResponse(null);
    }
}
