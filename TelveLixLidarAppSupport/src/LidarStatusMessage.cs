using System.ComponentModel;
using System.Windows;

namespace TelveLix.LidarAppSupport
{
    /// <summary>
    /// Shows status codes to the user.
    /// </summary>
    public static class LidarStatusMessage
    {
        /// <summary>Shows the system's text for a Win32 error code.</summary>
        public static void ShowWin32ErrorMessageBox(int statusCode)
        {
            MessageBox.Show(new Win32Exception(statusCode).Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
