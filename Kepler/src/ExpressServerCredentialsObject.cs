/*
 * Pairs a server name with its credentials. ToString returns the server name, so anything that
 * shows the object as text shows the server. The constructor starts with an empty name and empty
 * credentials.
 */
using System;

namespace Kepler
{
    public class ExpressServerCredentialsObject : global::System.IDisposable
    {
        public string server;
        public ExpressServerCredentials credentials;

        public ExpressServerCredentialsObject()
        {
            server = "";
            credentials = new ExpressServerCredentials();
        }
        private void ReleaseResources()
        {
            server = null;
            credentials = null;
        }
        public override string ToString()
        {
            return server;
        }
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // Drops both references. The credentials object itself is not disposed here.
                server = null;
                credentials = null;
            }
        }
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
