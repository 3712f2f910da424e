/*
 * Wraps one NITF image segment's metadata and exposes its comment list by index. Each accessor
 * reads the whole Comments array from the native object, and the setters write a complete
 * replacement array back. The native object is deleted on Dispose only when the wrapper was built
 * with ownimp true.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;

namespace GeoEngineCLR
{
    /// <summary>
    /// The metadata of one NITF image segment: its comments.
    /// </summary>
    [DefaultMember("Item")]
    public class MNITFImageMetadataParams : MNotifyPropertyChanged, IDisposable
    {
        private bool m_ownimp;
        private unsafe TelveLix.NITFImageMetadataParams* m_imp;

        public unsafe MNITFImageMetadataParams(TelveLix.NITFImageMetadataParams* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
        {
            m_ownimp = ownimp;
            m_imp = imp;
        }

        public unsafe TelveLix.NITFImageMetadataParams* getImp()
        {
            return m_imp;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object obj)
        {
            return Module1.NitfImageMetadataParamsEquals(this, obj as MNITFImageMetadataParams);
        }

        public unsafe int GetNumComments()
        {
            // An absent Comments value reads as the empty default, giving 0.
            return Module1.GetNativeValue<string[]>(m_imp, "Comments", new string[0]).Length;
        }

        /// <summary>
        /// Grows or shrinks the comment list; new comments are empty.
        /// </summary>
        public unsafe void SetNumComments(int count)
        {
            // Working on a clone leaves the array returned by the getter untouched until the new
            // one is written.
            string[] comments = (string[])Module1.GetNativeValue<string[]>(m_imp, "Comments", new string[0]).Clone();
            // Growing from 2 to 4 leaves slots 2 and 3 null, and the loop turns them into empty
            // strings. Shrinking truncates the list. A negative count makes Array.Resize throw.
            Array.Resize(ref comments, count);
            for (int i = 0; i < count; i++)
                comments[i] = comments[i] ?? string.Empty;
            Module1.SetNativeValue(m_imp, "Comments", comments);
        }

        public unsafe string GetComment(int index)
        {
            // The index must be below GetNumComments, or the array access throws.
            return Module1.GetNativeValue<string[]>(m_imp, "Comments", new string[0])[index];
        }

        public unsafe void SetComment(int index, string comment)
        {
            string[] comments = (string[])Module1.GetNativeValue<string[]>(m_imp, "Comments", new string[0]).Clone();
            // The list is not grown here, so the index must already exist; call SetNumComments
            // first to add slots.
            comments[index] = comment;
            Module1.SetNativeValue(m_imp, "Comments", comments);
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
