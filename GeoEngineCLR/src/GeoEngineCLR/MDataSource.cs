using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace GeoEngineCLR
{
    /// <summary>
    /// Root of the input wrappers: one raster or LiDAR source, or a mosaic of them, over a native
    /// TelveLix.DataSource.
    /// </summary>
    [DefaultMember("Item")]
    public abstract unsafe class MDataSource : MNotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// The kinds of input file. Unknown asks create to guess the kind from the file name.
        /// </summary>
        public enum FileFormat
        {
            Unknown,
            BMP,
            CADRG,
            DOQ,
            DTED,
            ECW,
            IMG,
            JPEG,
            JPEG2000,
            LAN,
            MRSID,
            NITF,
            PCIDSK,
            PNG,
            RAST,
            RAW,
            TIFF,
            MOS,
            LAS,
            LAZ,
            Text,
            MG4_LIDAR,
            FORMAT_BPF,
            MrSID_Lidar_Mosaic
        }

        /// <summary>
        /// Options of a previewer model; FLAGS_MASK shows the cropping mask.
        /// </summary>
        [Flags]
        public enum FlagsType
        {
            FLAGS_MASK = 1
        }

        private bool m_ownimp;
        private unsafe TelveLix.DataSource* m_imp;

        protected unsafe MDataSource(TelveLix.DataSource* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
        {
            m_ownimp = ownimp;
            m_imp = imp;
        }

        public unsafe TelveLix.DataSource* getImp()
        {
            return m_imp;
        }

        /// <summary>
        /// A source of the given kind for the file, with its properties read; null when the engine
        /// cannot open the file.
        /// </summary>
        public static unsafe MDataSource create(string path, FileFormat format)
        {
            if (format == FileFormat.Unknown)
                format = GuessFormat(path);
            MDataSource source = Module1.CreateDataSource(format);
            if (source == null)
                return null;
            if (!Module1.OpenDataSource(source.getImp(), path))
            {
                source.Dispose();
                return null;
            }
            return source;
        }

        /// <summary>
        /// The wrapper class matching the native object's kind.
        /// </summary>
        public static unsafe MDataSource wrap(TelveLix.DataSource* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
        {
            if (imp == null)
                return null;
            return Module1.WrapDataSource(imp, ownimp);
        }

        /// <summary>
        /// The kind of a file from its extension; Unknown when the extension names none.
        /// </summary>
        public static FileFormat GuessFormat(string path)
        {
            switch ((Path.GetExtension(path ?? string.Empty) ?? string.Empty).ToLowerInvariant())
            {
                case ".bmp": return FileFormat.BMP;
                case ".png": return FileFormat.PNG;
                case ".jpg": case ".jpeg": return FileFormat.JPEG;
                case ".tif": case ".tiff": return FileFormat.TIFF;
                case ".jp2": case ".j2k": case ".jpc": case ".jpx": return FileFormat.JPEG2000;
                case ".sid": return FileFormat.MRSID;
                case ".ntf": case ".nitf": return FileFormat.NITF;
                case ".ecw": return FileFormat.ECW;
                case ".img": return FileFormat.IMG;
                case ".dt0": case ".dt1": case ".dt2": return FileFormat.DTED;
                case ".lan": case ".gis": return FileFormat.LAN;
                case ".pix": return FileFormat.PCIDSK;
                case ".doq": case ".nes": return FileFormat.DOQ;
                case ".raw": case ".bip": case ".bil": case ".bsq": return FileFormat.RAW;
                case ".rast": return FileFormat.RAST;
                case ".toc": return FileFormat.CADRG;
                case ".las": return FileFormat.LAS;
                case ".laz": return FileFormat.LAZ;
                case ".bpf": return FileFormat.FORMAT_BPF;
                case ".txt": case ".xyz": case ".csv": case ".pts": return FileFormat.Text;
                case ".pod": return FileFormat.MOS;
                case ".lpod": return FileFormat.MrSID_Lidar_Mosaic;
            }
            return FileFormat.Unknown;
        }

        /// <summary>
        /// Side files that describe another file (world files, projections, overviews, aux XML)
        /// and are not inputs themselves.
        /// </summary>
        public static bool IsKnownAuxiliaryFile(string path)
        {
            if (string.IsNullOrEmpty(path))
                return false;
            string name = Path.GetFileName(path).ToLowerInvariant();
            if (name.EndsWith(".aux.xml"))
                return true;
            switch (Path.GetExtension(name))
            {
                case ".tfw": case ".tifw": case ".pgw": case ".pngw": case ".jgw": case ".jpgw": case ".bpw":
                case ".bmpw": case ".j2w": case ".sdw": case ".wld": case ".prj": case ".ovr":
                    return true;
            }
            return false;
        }

        public unsafe MDataSource copy()
        {
            return Module1.CloneDataSource(m_imp);
        }

        public unsafe MCroppingParams Cropping
        {
            get { return MCroppingParams.wrap((TelveLix.CroppingParams*)Module1.GetNativeObject(m_imp, "Cropping"), false); }
            set
            {
                if (Module1.SetNativeObject(m_imp, "Cropping", value == null ? null : value.getImp()))
                    raise_PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("Cropping"));
            }
        }

        /// <summary>
        /// Bytes of the input file(s).
        /// </summary>
        public virtual long FileSize
        {
            get { return Module1.GetNativeValue<long>(m_imp, "FileSize"); }
        }

        /// <summary>
        /// The path of the input file, or of a mosaic's first tile that has one.
        /// </summary>
        public virtual unsafe string FirstPath
        {
            get { return Module1.GetNativeValue<string>(m_imp, "Path"); }
        }

        public unsafe FileFormat Format
        {
            get { return Module1.GetNativeValue<FileFormat>(m_imp, "Format"); }
        }

        /// <summary>
        /// The file name shown for the source.
        /// </summary>
        public string Name
        {
            get
            {
                string path = FirstPath;
                return path == null ? null : Path.GetFileName(path);
            }
        }

        /// <summary>
        /// The tiles of a mosaic; a single source counts as one.
        /// </summary>
        public unsafe int NumChildren
        {
            get { return Module1.GetNumChildren(m_imp); }
        }

        public int NumSources
        {
            get { return NumChildren; }
        }

        public unsafe MDataSource getChild(int index)
        {
            return Module1.GetChild(this, index);
        }

        public MDataSource getSource(int index)
        {
            return getChild(index);
        }

        public unsafe bool IsLidarInput
        {
            get { return Module1.IsLidarFormat(Format); }
        }

        public bool IsRasterInput
        {
            get { return !IsLidarInput; }
        }

        public unsafe CoordinateReferenceSystem SourceCRS
        {
            get { return CoordinateReferenceSystem.wrap((TelveLix.CRS*)Module1.GetNativeObject(m_imp, "SourceCRS")); }
            set
            {
                if (Module1.SetNativeObject(m_imp, "SourceCRS", value == null ? null : value.getImp()))
                {
                    raise_ValidateEx(this, "SourceCRS");
                    raise_PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("SourceCRS"));
                }
            }
        }

        public unsafe CoordinateReferenceSystem TargetCRS
        {
            get { return CoordinateReferenceSystem.wrap((TelveLix.CRS*)Module1.GetNativeObject(m_imp, "TargetCRS")); }
            set
            {
                if (Module1.SetNativeObject(m_imp, "TargetCRS", value == null ? null : value.getImp()))
                    raise_PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("TargetCRS"));
            }
        }

        /// <summary>
        /// The CRS the source's data is in: its own, or for a mosaic the one all tiles share.
        /// </summary>
        public CoordinateReferenceSystem GetSourceCRS()
        {
            return Module1.GetEffectiveSourceCRS(this);
        }

        /// <summary>
        /// The CRS of the output: the target when one is set, else the source CRS.
        /// </summary>
        public CoordinateReferenceSystem GetTargetCRS()
        {
            CoordinateReferenceSystem target = TargetCRS;
            return CoordinateReferenceSystem.IsNullOrEmpty(target) ? GetSourceCRS() : target;
        }

        /// <summary>
        /// Forgets the image properties read from the file, so they are read again when next asked.
        /// </summary>
        public unsafe void clearCachedProps()
        {
            Module1.ClearCachedProps(m_imp);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object obj)
        {
            return Module1.DataSourceEquals(this, obj as MDataSource);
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
