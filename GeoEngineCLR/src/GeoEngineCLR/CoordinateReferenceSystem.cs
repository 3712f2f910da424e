using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace GeoEngineCLR
{
    /// <summary>
    /// A coordinate reference system: its WKT definition, EPSG code and display name, over a
    /// native TelveLix.CRS. Equal when all three are; WktEquals compares the definitions only.
    /// </summary>
    [DefaultMember("Item")]
    public class CoordinateReferenceSystem
    {
        private const string WGS84_WKT = "GEOGCS[\"WGS 84\",DATUM[\"WGS_1984\",SPHEROID[\"WGS 84\",6378137,298.257223563]],PRIMEM[\"Greenwich\",0],UNIT[\"degree\",0.0174532925199433],AUTHORITY[\"EPSG\",\"4326\"]]";

        private unsafe TelveLix.CRS* m_imp;

        /// <summary>
        /// The CRS with the given EPSG code; code 0 is no CRS.
        /// </summary>
        public unsafe CoordinateReferenceSystem(int epsg)
            : this((long)epsg)
        {
        }

        public unsafe CoordinateReferenceSystem(long epsg)
        {
            m_imp = Module1.ConstructCrs(null, null, epsg);
        }

        /// <summary>
        /// A copy of a native CRS.
        /// </summary>
        public unsafe CoordinateReferenceSystem(TelveLix.CRS* src)
        {
            m_imp = (TelveLix.CRS*)Module1.CopyNativeObject(src);
        }

        ~CoordinateReferenceSystem()
        {
            unsafe
            {
                Module1.DeleteNativeObject(m_imp);
                m_imp = null;
            }
        }

        public unsafe TelveLix.CRS* getImp()
        {
            return m_imp;
        }

        internal static unsafe CoordinateReferenceSystem wrap(TelveLix.CRS* src)
        {
            return src == null ? null : new CoordinateReferenceSystem(src);
        }

        /// <summary>
        /// The CRS a WKT text defines, shown under name; both null give the empty CRS.
        /// </summary>
        public static unsafe CoordinateReferenceSystem create(string wkt, string name)
        {
            TelveLix.CRS* imp = Module1.ConstructCrs(wkt, name, 0);
            CoordinateReferenceSystem crs = new CoordinateReferenceSystem(imp);
            Module1.DeleteNativeObject(imp);
            return crs;
        }

        public static CoordinateReferenceSystem WGS84
        {
            get
            {
                unsafe
                {
                    TelveLix.CRS* imp = Module1.ConstructCrs(WGS84_WKT, "WGS 84", 4326);
                    CoordinateReferenceSystem crs = new CoordinateReferenceSystem(imp);
                    Module1.DeleteNativeObject(imp);
                    return crs;
                }
            }
        }

        public static CoordinateReferenceSystem Empty
        {
            get { return create(null, null); }
        }

        /// <summary>
        /// True for null and for a CRS with neither a definition nor an EPSG code.
        /// </summary>
        public static bool IsNullOrEmpty(CoordinateReferenceSystem crs)
        {
            return crs == null || (string.IsNullOrEmpty(crs.WKT) && crs.EPSG == 0);
        }

        /// <summary>
        /// Whether data in one CRS can be reprojected to the other: both must be defined. Raster
        /// and LiDAR data are reprojected alike.
        /// </summary>
        public static bool IsSupportedReprojection(CoordinateReferenceSystem from, CoordinateReferenceSystem to, [MarshalAs(UnmanagedType.U1)] bool isRaster)
        {
            return !IsNullOrEmpty(from) && !IsNullOrEmpty(to);
        }

        public unsafe string Name
        {
            get { return Module1.GetNativeValue<string>(m_imp, "Name"); }
            set { Module1.SetNativeValue(m_imp, "Name", value); }
        }

        public unsafe string WKT
        {
            get { return Module1.GetNativeValue<string>(m_imp, "Wkt"); }
        }

        public unsafe long EPSG
        {
            get { return Module1.GetNativeValue<long>(m_imp, "Epsg"); }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool WktEquals(CoordinateReferenceSystem other)
        {
            return other != null && string.Equals(WKT ?? string.Empty, other.WKT ?? string.Empty) && EPSG == other.EPSG;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Equals(CoordinateReferenceSystem other)
        {
            return Module1.CrsEquals(this, other);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object obj)
        {
            return Module1.CrsEquals(this, obj as CoordinateReferenceSystem);
        }

        public override int GetHashCode()
        {
            return (WKT ?? string.Empty).GetHashCode() ^ EPSG.GetHashCode() ^ (Name ?? string.Empty).GetHashCode();
        }

        /// <summary>
        /// The display name, else the EPSG code, else the WKT.
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(Name))
                return Name;
            if (EPSG != 0)
                return "EPSG:" + EPSG;
            return WKT ?? string.Empty;
        }
    }
}
