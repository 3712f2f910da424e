/*
 * Wraps a native row-cache settings object whose two values are read and written by name through
 * Module1. A setter raises ValidateEx and then PropertyChanged, and neither is raised when
 * SetNativeValue returns false. Dispose deletes the native object only when this wrapper owns it.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;

namespace GeoEngineCLR
{
    /// <summary>
    /// How many rows a reprojection keeps in memory, and whether it spills to a temporary file.
    /// </summary>
    [DefaultMember("Item")]
    public class MRowCacheParams : MNotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// True when Dispose must delete m_imp; wrappers around borrowed pointers get false.
        /// </summary>
        private bool m_ownimp;
        private unsafe TelveLix.RowCacheParams* m_imp;

        public unsafe MRowCacheParams(TelveLix.RowCacheParams* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
        {
            m_ownimp = ownimp;
            m_imp = imp;
        }

        public unsafe TelveLix.RowCacheParams* getImp()
        {
            return m_imp;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object obj)
        {
            return Module1.RowCacheParamsSame(this, obj as MRowCacheParams);
        }

        public unsafe int Blocksize
        {
            get { return Module1.GetNativeValue<int>(m_imp, "Blocksize"); }
            set
            {
                // Validation runs before listeners are told of the change.
                if (Module1.SetNativeValue(m_imp, "Blocksize", value))
                {
                    raise_ValidateEx(this, "Blocksize");
                    raise_PropertyChanged(this, new PropertyChangedEventArgs("Blocksize"));
                }
            }
        }

        public unsafe bool UseTempFile
        {
            get { return Module1.GetNativeValue<bool>(m_imp, "UseTempFile"); }
            set
            {
                if (Module1.SetNativeValue(m_imp, "UseTempFile", value))
                {
                    raise_ValidateEx(this, "UseTempFile");
                    raise_PropertyChanged(this, new PropertyChangedEventArgs("UseTempFile"));
                }
            }
        }

        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (m_ownimp && m_imp != null)
                Module1.DeleteNativeObject(m_imp);
            // Cleared whether owned or not, so a second Dispose finds null and deletes nothing.
            m_imp = null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
