using System.Reflection;
using System.Runtime.InteropServices;
using TelveLix.LidarSDK;

namespace GeoEngineCLR
{
    /// <summary>
    /// A LiDAR input read from one file.
    /// </summary>
    [DefaultMember("Item")]
    public abstract class MSingleLidarSource : MLidarSource
    {
        private unsafe TelveLix.SingleLidarSource* m_imp;

        protected unsafe MSingleLidarSource(TelveLix.SingleLidarSource* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
            : base((TelveLix.LidarSource*)imp, ownimp)
        {
            m_imp = imp;
        }

        public new unsafe TelveLix.SingleLidarSource* getImp()
        {
            return m_imp;
        }

        public unsafe string Path
        {
            get { return Module1.GetNativeValue<string>(m_imp, "Path"); }
        }

        /// <summary>
        /// A source of the given kind for the file; null when the engine cannot open it or it is no
        /// single LiDAR file.
        /// </summary>
        public static MSingleLidarSource create(string path, MDataSource.FileFormat format)
        {
            MDataSource source = MDataSource.create(path, format);
            MSingleLidarSource single = source as MSingleLidarSource;
            if (single == null && source != null)
                source.Dispose();
            return single;
        }

        /// <summary>
        /// A text point source for the file, read with the given column layout after skipping
        /// numHeaderLines lines; null when the file cannot be opened.
        /// </summary>
        public static MSingleLidarSource create(string path, PointInfo fieldInfo, int numHeaderLines, [MarshalAs(UnmanagedType.U1)] bool forceFullInit)
        {
            MTXTLidarSource source = (MTXTLidarSource)MDataSource.create(path, MDataSource.FileFormat.Text);
            if (source == null)
                return null;
            source.FieldInfo = fieldInfo;
            source.HeaderOffset = numHeaderLines;
            source.ForceFullInit = forceFullInit;
            return source;
        }
    }
}
