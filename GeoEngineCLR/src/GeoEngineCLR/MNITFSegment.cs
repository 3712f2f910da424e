/*
 * Wraps one NITF image segment and passes each property straight to a named native value. When a
 * setter's write reports true, it first calls the ValidateEx listeners, which may record errors
 * with SetError, and then raises PropertyChanged, so errors are in place before the change notice
 * goes out. Wrappers built with ownimp false, as MNITFRasterSource.Segments builds them, never
 * delete the native segment; Copy returns one that does.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;

namespace GeoEngineCLR
{
    /// <summary>
    /// One image segment of a NITF file and whether it is encoded.
    /// </summary>
    [DefaultMember("Item")]
    public class MNITFSegment : MNotifyPropertyChanged, IDisposable
    {
        private bool m_ownimp;
        private unsafe TelveLix.NITFSegment* m_imp;

        public unsafe MNITFSegment(TelveLix.NITFSegment* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
        {
            m_ownimp = ownimp;
            m_imp = imp;
        }

        public unsafe TelveLix.NITFSegment* getImp()
        {
            return m_imp;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object obj)
        {
            return Module1.NitfSegmentEquals(this, obj as MNITFSegment);
        }

        public unsafe bool Active
        {
            get { return Module1.GetNativeValue<bool>(m_imp, "Active"); }
            set
            {
                // Both events are skipped when SetNativeValue returns false.
                if (Module1.SetNativeValue(m_imp, "Active", value))
                {
                    raise_ValidateEx(this, "Active");
                    // The notice carries the same name that the ValidateEx listeners received.
                    raise_PropertyChanged(this, new PropertyChangedEventArgs("Active"));
                }
            }
        }

        public unsafe PixelDataTypeENUM DataType
        {
            // The value is stored natively as an int, and the cast does not check that the number
            // names a PixelDataTypeENUM member.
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

        public unsafe string Name
        {
            // Unlike the NITF metadata getters, no default value is passed here.
            get { return Module1.GetNativeValue<string>(m_imp, "Name"); }
            set
            {
                if (Module1.SetNativeValue(m_imp, "Name", value))
                {
                    raise_ValidateEx(this, "Name");
                    raise_PropertyChanged(this, new PropertyChangedEventArgs("Name"));
                }
            }
        }

        public unsafe int NumBands
        {
            get { return Module1.GetNativeValue<int>(m_imp, "NumBands"); }
            set
            {
                if (Module1.SetNativeValue(m_imp, "NumBands", value))
                {
                    raise_ValidateEx(this, "NumBands");
                    raise_PropertyChanged(this, new PropertyChangedEventArgs("NumBands"));
                }
            }
        }

        /// <summary>
        /// An owned copy of the segment.
        /// </summary>
        public unsafe MNITFSegment Copy()
        {
            // The caller owns the result and must Dispose it to delete the copied native segment.
            return new MNITFSegment((TelveLix.NITFSegment*)Module1.CopyNativeObject(m_imp), true);
        }

        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Non-owning wrappers only drop the pointer. Clearing m_imp makes a second Dispose do
            // nothing.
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
