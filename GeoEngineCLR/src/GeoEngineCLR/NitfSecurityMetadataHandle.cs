/*
 * Base handle for a native NITFSecurityMetadataParams pointer plus an ownership flag that
 * setOwnImp can change after construction. Dispose() runs Dispose(true) and then suppresses
 * finalization; Dispose(bool) calls hqc when disposing is true and hqd otherwise.
 */
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using TelveLix;

namespace GeoEngineCLR
{
    [DefaultMember("Item")]
    public partial class NitfSecurityMetadataHandle : MNotifyPropertyChanged, IDisposable
    {
        private unsafe NITFSecurityMetadataParams* m_imp;

        private bool m_ownimp;

        public unsafe NITFSecurityMetadataParams* getImp() => m_imp;

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                hqc();
            }
            else
            {
                hqd();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected unsafe NitfSecurityMetadataHandle(NITFSecurityMetadataParams* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
        {
            // Both values are stored as given; a null pointer is accepted, and
            // NitfFileMetadataParamsBase passes one.
            m_ownimp = ownimp;
            m_imp = imp;
        }

        public void setOwnImp([MarshalAs(UnmanagedType.U1)] bool value)
        {
            m_ownimp = value;
        }
    }
}
