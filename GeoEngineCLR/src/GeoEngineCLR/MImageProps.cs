/*
 * Holds a native image pointer and implements the dispose pattern, so an explicit Dispose and a
 * false-flagged call take separate release paths.
 */
using System;
using System.Security;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;


namespace GeoEngineCLR
{
    public partial class MImageProps : IDisposable
    {
        private unsafe TelveLix.LTIImage* m_imp;
        unsafe internal TelveLix.LTIImage* getImp() { return m_imp;}
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
        {

            // True arrives from the public Dispose; with false, only the native release runs.
            if (disposing)
            {
                ReleaseResources();

            }
            else
            {
                ReleaseNativeResources();
            }
        }
        public void Dispose()
        {
            Dispose(true);
            // Cleanup has already run, so finalization is skipped for this object.
            GC.SuppressFinalize(this);
        }
    }
}
