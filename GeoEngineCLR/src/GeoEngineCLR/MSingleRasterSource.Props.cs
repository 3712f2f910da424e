using System.IO;

namespace GeoEngineCLR
{
    public partial class MSingleRasterSource
    {
        /// <summary>
        /// A single-file source of the given kind with its properties read; null when the engine
        /// cannot open the file or the kind is not a single raster file.
        /// </summary>
        public static MSingleRasterSource create(string path, MDataSource.FileFormat format)
        {
            MDataSource source = MDataSource.create(path, format);
            MSingleRasterSource single = source as MSingleRasterSource;
            if (single == null && source != null)
                source.Dispose();
            return single;
        }

        public unsafe string Path
        {
            get { return Module1.GetNativeValue<string>(this.getImp(), "Path"); }
        }

        /// <summary>
        /// Bytes of the file, read once.
        /// </summary>
        public override long FileSize
        {
            get
            {
                if (m_fileSize == long.MinValue && File.Exists(Path))
                    m_fileSize = new FileInfo(Path).Length;
                return m_fileSize == long.MinValue ? 0 : m_fileSize;
            }
        }

        /// <summary>
        /// Last write time of the file (UTC file time), read once.
        /// </summary>
        public long ModifiedTime
        {
            get
            {
                if (m_modifiedTime == long.MinValue && File.Exists(Path))
                    m_modifiedTime = File.GetLastWriteTimeUtc(Path).ToFileTimeUtc();
                return m_modifiedTime == long.MinValue ? 0 : m_modifiedTime;
            }
        }
    }
}
