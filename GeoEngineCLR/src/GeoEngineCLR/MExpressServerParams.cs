/*
 * Wraps a native publishing-settings object and records whether this wrapper deletes it. Publish
 * is read and written by its native name. A set that SetNativeValue accepts raises ValidateEx and
 * then PropertyChanged. Equality is handed to Module1.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;

namespace GeoEngineCLR
{
    /// <summary>
    /// Publishing of an encode's output to an image server.
    /// </summary>
    [DefaultMember("Item")]
    public class MExpressServerParams : MNotifyPropertyChanged, IDisposable
    {
        private bool m_ownimp;
        private unsafe TelveLix.ExpressServerParams* m_imp;

        public unsafe MExpressServerParams(TelveLix.ExpressServerParams* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
        {
            m_ownimp = ownimp;
            m_imp = imp;
        }

        public unsafe TelveLix.ExpressServerParams* getImp()
        {
            return m_imp;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object obj)
        {
            // A null obj, or one of another type, reaches ExpressServerParamsEquals as null.
            return Module1.ExpressServerParamsEquals(this, obj as MExpressServerParams);
        }

        public unsafe bool Publish
        {
            get { return Module1.GetNativeValue<bool>(m_imp, "Publish"); }
            set
            {
                // If SetNativeValue returns false, neither ValidateEx nor PropertyChanged is
                // raised. Otherwise validation comes before the change notice.
                if (Module1.SetNativeValue(m_imp, "Publish", value))
                {
                    raise_ValidateEx(this, "Publish");
                    raise_PropertyChanged(this, new PropertyChangedEventArgs("Publish"));
                }
            }
        }

        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Only an owned pointer is deleted. m_imp is cleared either way, so a second Dispose
            // deletes nothing.
            if (m_ownimp && m_imp != null)
                Module1.DeleteNativeObject(m_imp);
            m_imp = null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
