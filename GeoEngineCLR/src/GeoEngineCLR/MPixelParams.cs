/*
 * Wraps the pixel settings of an encode and maps each property to a named native value. Enums
 * travel as ints, so AlphaSource and PixelDataTypeENUM are cast on the way in and out. Each setter
 * whose write SetNativeValue reports as applied calls the ValidateEx listeners before raising
 * PropertyChanged, so they can record errors with SetError first.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;

namespace GeoEngineCLR
{
    /// <summary>
    /// Pixel settings of an encode: where the alpha band comes from, band order, sample type.
    /// </summary>
    [DefaultMember("Item")]
    public class MPixelParams : MNotifyPropertyChanged, IDisposable
    {
        private bool m_ownimp;
        private unsafe TelveLix.PixelParams* m_imp;

        public unsafe MPixelParams(TelveLix.PixelParams* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
        {
            m_ownimp = ownimp;
            m_imp = imp;
        }

        public unsafe TelveLix.PixelParams* getImp()
        {
            return m_imp;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object obj)
        {
            // Two MPixelParams are compared through PixelParamsSame; other types reach it as null.
            return Module1.PixelParamsSame(this, obj as MPixelParams);
        }

        public unsafe AlphaSource AlphaBandSource
        {
            // An int outside 0 to 3 still casts to an AlphaSource, just one with no named member.
            get { return (AlphaSource)Module1.GetNativeValue<int>(m_imp, "AlphaBandSource"); }
            set
            {
                if (Module1.SetNativeValue(m_imp, "AlphaBandSource", (int)value))
                {
                    raise_ValidateEx(this, "AlphaBandSource");
                    raise_PropertyChanged(this, new PropertyChangedEventArgs("AlphaBandSource"));
                }
            }
        }

        public unsafe int[] BandMap
        {
            get { return Module1.GetNativeValue<int[]>(m_imp, "BandMap"); }
            set
            {
                // Editing the elements of an array from the getter makes no call here, so no
                // validation or notice follows. Assign a whole array to trigger them.
                if (Module1.SetNativeValue(m_imp, "BandMap", value))
                {
                    raise_ValidateEx(this, "BandMap");
                    raise_PropertyChanged(this, new PropertyChangedEventArgs("BandMap"));
                }
            }
        }

        public unsafe PixelDataTypeENUM DataType
        {
            get { return (PixelDataTypeENUM)Module1.GetNativeValue<int>(m_imp, "DataType"); }
            set
            {
                if (Module1.SetNativeValue(m_imp, "DataType", (int)value))
                {
                    raise_ValidateEx(this, "DataType");
                    raise_PropertyChanged(this, new PropertyChangedEventArgs("DataType"));
                }
            }
        }

        public unsafe bool RemoveAlphaBand
        {
            get { return Module1.GetNativeValue<bool>(m_imp, "RemoveAlphaBand"); }
            set
            {
                if (Module1.SetNativeValue(m_imp, "RemoveAlphaBand", value))
                {
                    raise_ValidateEx(this, "RemoveAlphaBand");
                    raise_PropertyChanged(this, new PropertyChangedEventArgs("RemoveAlphaBand"));
                }
            }
        }

        /// <summary>
        /// Members take the default numbering 0 to 3, for example ALPHA_DEFINED is 0 and AS_OPAQUE
        /// is 2, and that int is what gets written to the native value.
        /// </summary>
        public enum AlphaSource
        {
            ALPHA_DEFINED,
            AS_FROM_IMAGE,
            AS_OPAQUE,
            AS_USE_NO_DATA_PIXEL
        }

        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Owned native params are deleted once. m_imp is cleared so later calls skip the
            // delete.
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
