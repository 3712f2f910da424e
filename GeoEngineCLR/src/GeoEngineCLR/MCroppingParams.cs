using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;

namespace GeoEngineCLR
{
    /// <summary>
    /// Cropping of a source: a rectangle or shapefile polygons, over a native
    /// TelveLix.CroppingParams.
    /// </summary>
    [DefaultMember("Item")]
    public abstract class MCroppingParams : MNotifyPropertyChanged, IDisposable
    {
        private bool m_ownimp;
        private unsafe TelveLix.CroppingParams* m_imp;

        protected unsafe MCroppingParams(TelveLix.CroppingParams* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
        {
            m_ownimp = ownimp;
            m_imp = imp;
        }

        public unsafe TelveLix.CroppingParams* getImp()
        {
            return m_imp;
        }

        /// <summary>
        /// The rectangle or shapefile wrapper matching the native object; null for a null pointer.
        /// </summary>
        public static unsafe MCroppingParams wrap(TelveLix.CroppingParams* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
        {
            if (imp == null)
                return null;
            if (Module1.GetNativeKind(imp) == "ShapefileCroppingParams")
                return new MShapefileCroppingParams((TelveLix.ShapefileCroppingParams*)imp, ownimp);
            return new MRectangleCroppingParams((TelveLix.RectangleCroppingParams*)imp, ownimp);
        }

        /// <summary>
        /// An owned copy of the settings.
        /// </summary>
        public unsafe MCroppingParams copy()
        {
            return wrap((TelveLix.CroppingParams*)Module1.CopyNativeObject(m_imp), true);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object obj)
        {
            return Module1.CroppingParamsSame(this, obj as MCroppingParams);
        }

        protected unsafe T Get<T>(string name)
        {
            return Module1.GetNativeValue<T>(m_imp, name);
        }

        /// <summary>
        /// Stores a setting; a change is validated (ValidateEx) and announced.
        /// </summary>
        protected unsafe void Set(string name, object value)
        {
            if (Module1.SetNativeValue(m_imp, name, value))
            {
                raise_ValidateEx(this, name);
                raise_PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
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
