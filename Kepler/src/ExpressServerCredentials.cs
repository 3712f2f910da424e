/*
 * Holds a user name and password pair. Reset sets both to empty strings, AreCredentialsSet reports
 * true only when both are non-null and non-empty, and disposing sets both to null.
 */
using System;

namespace Kepler
{
    public class ExpressServerCredentials : global::System.IDisposable
    {
        public string stUser;
        public string stPassword;

        public ExpressServerCredentials()
        {
            Reset();
        }
        private void ReleaseResources()
        {
            stUser = null;
            stPassword = null;
        }
        public void Reset()
        {
            stUser = "";
            stPassword = "";
        }
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool AreCredentialsSet()
        {
            // Null and empty count alike as unset, so this returns false after either Reset or
            // Dispose.
            return (bool)(((stUser != null) && ((stUser.Length > 0)
                        && ((stPassword != null) && (stPassword.Length > 0)))));
        }
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                stUser = null;
                stPassword = null;
            }
        }
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
