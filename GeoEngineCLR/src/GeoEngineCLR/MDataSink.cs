using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Kepler;

namespace GeoEngineCLR
{
    /// <summary>
    /// Root of the output wrappers over a native TelveLix.DataSink: what an encode writes and how.
    /// </summary>
    [DefaultMember("Item")]
    public abstract class MDataSink : IDisposable
    {
        private bool m_ownimp;
        private unsafe TelveLix.DataSink* m_imp;

        protected unsafe MDataSink(TelveLix.DataSink* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
        {
            m_ownimp = ownimp;
            m_imp = imp;
        }

        public unsafe TelveLix.DataSink* getImp()
        {
            return m_imp;
        }

        /// <summary>
        /// The wrapper class matching the native sink's kind.
        /// </summary>
        public static unsafe MDataSink wrap(TelveLix.DataSink* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
        {
            if (imp == null)
                return null;
            return Module1.WrapDataSink(imp, ownimp);
        }

        /// <summary>
        /// The output format the sink writes.
        /// </summary>
        public unsafe OutputFormatENUM Format
        {
            get { return (OutputFormatENUM)Module1.GetNativeValue<int>(m_imp, "Format"); }
        }

        /// <summary>
        /// Whether the sink's encoder can use several threads.
        /// </summary>
        public unsafe bool IsMultiThreaded
        {
            get { return Module1.IsMultiThreadedFormat(Format); }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object obj)
        {
            return Module1.DataSinkEquals(this, obj as MDataSink);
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
