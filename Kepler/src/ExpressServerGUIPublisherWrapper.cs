/*
 * Wraps a publisher so the GUI can upload one file at a time to a server catalog and get back an
 * error string it can show the user. The constructor builds the inner publisher from the
 * connection parameters and optional credentials. Publish hands the upload to it along with a
 * cancel callback, then turns the returned status and any server text into a localized message
 * through GetErrorMessage. Dispose releases the inner publisher and clears the field, after which
 * Publish reports the PropsNull message without calling it.
 */
using System;
using System.Runtime.InteropServices;

namespace Kepler
{
    /// <summary>
    /// C# wrapper class around C objects from ExpressServerGUIPublisher
    /// Adds functionality specific to C# GUI
    /// </summary>
    public class ExpressServerGUIPublisherWrapper : IDisposable
    {
        /// <summary>
        /// Leaves the publisher null, so every Publish call on an instance built this way fails
        /// with the PropsNull message.
        /// </summary>
        public ExpressServerGUIPublisherWrapper() {}

        private ExpressServerGUIPublisher m_pPublisher;

        /// <summary>
        /// A publisher to the server, catalog and folder in props, signing in with the
        /// credentials; targetSRID is the catalog's SRID and uploadLimit the number of images it
        /// takes at one time (0 for no limit).
        /// </summary>
        public unsafe ExpressServerGUIPublisherWrapper(TelveLix.ExpressServerParams* props, ExpressServerCredentials credentials, int targetSRID, int uploadLimit)
        {
            // A null credentials object passes a null user and a null password to the publisher.
            m_pPublisher = new ExpressServerGUIPublisher(props,
                (credentials != null) ? credentials.stUser : null, (credentials != null) ? credentials.stPassword : null,
                targetSRID, uploadLimit);
        }

        /// <summary>
        /// Publishes one file. progress gets the percentage sent; the dialog's cancel flags stop
        /// the upload. On failure stError holds the message for the user.
        /// </summary>
        public unsafe bool Publish(String stSourceFile, ManagedPublishProgress progress, ref String stError)
        {
            if (m_pPublisher == null)
            {
                stError = GetErrorMessage(ExpressServerGUIPublisher.ExpressServerPublisherStatusENUM.PropsNull, IntPtr.Zero);
                return false;
            }
            // The lambda returns true, meaning interrupted, whenever
            // Module1.IsPublishInterrupted(null) returns nonzero.
            ExpressServerGUIPublisher.ExpressServerPublisherStatusENUM status =
                m_pPublisher.Publish(stSourceFile, progress, () => global::Module1.IsPublishInterrupted(null) != 0);
            // This also runs on success, where the Success case yields an empty string, so stError
            // is cleared after a good upload.
            stError = GetErrorMessage(status, m_pPublisher.GetServerResponse());
            return status == ExpressServerGUIPublisher.ExpressServerPublisherStatusENUM.Success;
        }

        private String GetErrorMessage(ExpressServerGUIPublisher.ExpressServerPublisherStatusENUM status, IntPtr szMsg)
        {
            String serverResponse = "";
            String formatString = "{0}{1}";
            // The pointer is read as an ANSI C string, and a pointer whose first byte is zero
            // counts as no response. That keeps the plain "{0}{1}" format, so no blank lines trail
            // the message. For SrsMismatch with the response "bad SRS", the result is the
            // localized text, a blank line, then "bad SRS".
            if (szMsg != IntPtr.Zero && Marshal.ReadByte(szMsg) != 0)
            {
                serverResponse = Marshal.PtrToStringAnsi(szMsg);
                formatString = "{0}\n\n{1}";
            }

            switch (status)
            {
                case ExpressServerGUIPublisher.ExpressServerPublisherStatusENUM.Success:
                    return "";
                // If the server sent text, the server-failure message is shown above it; if not,
                // the general-failure message is shown alone.
                case ExpressServerGUIPublisher.ExpressServerPublisherStatusENUM.ServerFailure:
                    if (szMsg != IntPtr.Zero && Marshal.ReadByte(szMsg) != 0)
                        return String.Format(formatString, Strings.GetString("ERROR_EXPRESSSERVER_SERVER_FAILURE"), serverResponse);
                    else
                        return String.Format(formatString, Strings.GetString("ERROR_EXPRESSSERVER_GENERAL_FAILURE"), serverResponse);
                case ExpressServerGUIPublisher.ExpressServerPublisherStatusENUM.PropsNull:
                    return String.Format(formatString, Strings.GetString("ERROR_EXPRESSSERVER_PROPS_NULL"), serverResponse);
                case ExpressServerGUIPublisher.ExpressServerPublisherStatusENUM.SourceFileDoesNotExist:
                    return String.Format(formatString, Strings.GetString("ERROR_EXPRESSSERVER_SOURCE_FILE_DOESNT_EXIST"), serverResponse);
                case ExpressServerGUIPublisher.ExpressServerPublisherStatusENUM.ServerNotSet:
                    return String.Format(formatString, Strings.GetString("ERROR_EXPRESSSERVER_SERVER_NOT_SET"), serverResponse);
                case ExpressServerGUIPublisher.ExpressServerPublisherStatusENUM.CatalogNotSet:
                    return String.Format(formatString, Strings.GetString("ERROR_EXPRESSSERVER_CATALOG_NOT_SET"), serverResponse);
                case ExpressServerGUIPublisher.ExpressServerPublisherStatusENUM.SrsMismatch:
                    return String.Format(formatString, Strings.GetString("ERROR_EXPRESSSERVER_SRS_MISMATCH"), serverResponse);
                case ExpressServerGUIPublisher.ExpressServerPublisherStatusENUM.CatalogUploadLimitExceeded:
                    return String.Format(formatString, Strings.GetString("ERROR_EXPRESSSERVER_UPLOAD_LIMIT_EXCEEDED"), serverResponse);
                // Statuses not listed above return only the server response, which is an empty
                // string when the server sent none.
                default:
                    break;
            }
        
            return serverResponse;
        }
        
        protected virtual void Dispose(Boolean bDisposing)
        {
            // Only the explicit Dispose path releases the publisher, and nulling the field makes
            // any later Dispose call do nothing.
            if (!bDisposing) { }
            else if (m_pPublisher != null)
            {
                m_pPublisher.Dispose();
                m_pPublisher = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    };
}
