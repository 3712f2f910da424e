// Stand-in for the engine's native image-server publisher (ExpressServerGUIPublisher), which Kepler's
// publish thread drives: it uploads one image file at a time to the image server named in the
// ExpressServerParams, through Kepler's own MultipartPostRequest (a multipart POST to
// http://<server>/telvelix/iserv/publish with the fields cat, folder, replace, srid and the file), and
// maps the Status of the server's reply to its status codes. Compiled into Kepler.exe, beside the
// program's other engine stand-in functions, because it calls MultipartPostRequest.
using System;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using Kepler;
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

        try
        {
            string status;
            using (MultipartPostRequest post = new MultipartPostRequest())
            {
                post.SetURL(string.Format("http://{0}/telvelix/iserv/publish", m_props.Server));
                post.AddPostArgs("cat", m_props.Catalog);
                post.AddPostArgs("folder", m_props.Folder);
                post.AddPostArgs("replace", m_props.Replace ? "true" : "false");
                post.AddPostArgs("srid", m_targetSRID.ToString());
                post.SetCredentials(m_user, m_password);
                TelveLix.LTFileSpec* fsSource = TelveLix.LTFileSpec.create(sourceFile);
                IntPtr szMIMEType = Marshal.StringToHGlobalAnsi(MimeType(sourceFile));
                try
                {
                    post.AddPostData(fsSource, (sbyte*)szMIMEType);
                }
                finally
                {
                    Marshal.FreeHGlobal(szMIMEType);
                    NativeHeap.Free(fsSource);
                }
                status = post.Post(progress, isInterrupted);
            }
            if (status == null)
            {
                SetResponse("Publishing canceled");
                return ExpressServerPublisherStatusENUM.ServerFailure;
            }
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
            SetResponse(ex.Message);
            return ExpressServerPublisherStatusENUM.ServerFailure;
        }
        catch (IOException ex)
        {
            SetResponse(ex.Message);
            return ExpressServerPublisherStatusENUM.ServerFailure;
        }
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
