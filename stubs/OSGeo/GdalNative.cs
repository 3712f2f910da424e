// Stand-in for GDAL's C# bindings (OSGeo.OGR / OSGeo.OSR): the native entry points of Debian's
// libgdal32 (GDAL C API) that the called members use, and the UTF-8 string marshalling they need.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace OSGeo
{
    internal static class GdalNative
    {
        /// <summary>
        /// Binds straight to the GDAL C library under this one fixed file name, so the process
        /// loads only where that file is present; GDAL's own C# bindings call their SWIG wrapper
        /// libraries instead.
        /// </summary>
        private const string Lib = "libgdal.so.32";

        [DllImport(Lib)] internal static extern void OGRRegisterAll();
        [DllImport(Lib)] internal static extern IntPtr OGROpen(byte[] utf8Name, int update, IntPtr driverList);
        [DllImport(Lib)] internal static extern void OGR_DS_Destroy(IntPtr ds);
        [DllImport(Lib)] internal static extern int OGR_DS_GetLayerCount(IntPtr ds);
        [DllImport(Lib)] internal static extern IntPtr OGR_DS_GetLayer(IntPtr ds, int index);
        [DllImport(Lib)] internal static extern IntPtr OGR_L_GetLayerDefn(IntPtr layer);
        [DllImport(Lib)] internal static extern void OGR_L_ResetReading(IntPtr layer);
        [DllImport(Lib)] internal static extern IntPtr OGR_L_GetNextFeature(IntPtr layer);
        [DllImport(Lib)] internal static extern IntPtr OGR_L_GetSpatialRef(IntPtr layer);
        [DllImport(Lib)] internal static extern int OGR_FD_GetFieldCount(IntPtr defn);
        [DllImport(Lib)] internal static extern IntPtr OGR_FD_GetFieldDefn(IntPtr defn, int index);
        [DllImport(Lib)] internal static extern IntPtr OGR_Fld_GetNameRef(IntPtr field);
        [DllImport(Lib)] internal static extern void OGR_F_Destroy(IntPtr feature);
        [DllImport(Lib)] internal static extern IntPtr OGR_F_GetGeometryRef(IntPtr feature);
        [DllImport(Lib)] internal static extern long OGR_F_GetFID(IntPtr feature);
        [DllImport(Lib)] internal static extern IntPtr OGR_F_GetFieldAsString(IntPtr feature, int index);
        [DllImport(Lib)] internal static extern int OGR_G_GetGeometryType(IntPtr geometry);
        [DllImport(Lib)] internal static extern int OGR_G_IsValid(IntPtr geometry);
        [DllImport(Lib)] internal static extern int OGR_G_Transform(IntPtr geometry, IntPtr transformation);
        [DllImport(Lib)] internal static extern IntPtr OSRNewSpatialReference(byte[] utf8Wkt);
        [DllImport(Lib)] internal static extern int OSRReference(IntPtr srs);
        [DllImport(Lib)] internal static extern void OSRRelease(IntPtr srs);
        [DllImport(Lib)] internal static extern void OSRSetAxisMappingStrategy(IntPtr srs, int strategy);
        [DllImport(Lib)] internal static extern int OSRImportFromEPSG(IntPtr srs, int code);
        [DllImport(Lib)] internal static extern int OSRExportToWkt(IntPtr srs, out IntPtr wkt);
        [DllImport(Lib)] internal static extern IntPtr OSRGetName(IntPtr srs);
        [DllImport(Lib)] internal static extern IntPtr OCTNewCoordinateTransformation(IntPtr source, IntPtr target);
        [DllImport(Lib)] internal static extern void OCTDestroyCoordinateTransformation(IntPtr transformation);
        [DllImport(Lib)] internal static extern int OCTTransform(IntPtr transformation, int count, double[] x, double[] y, double[] z);
        [DllImport(Lib)] internal static extern void VSIFree(IntPtr block);
        [DllImport(Lib)] internal static extern IntPtr CPLGetLastErrorMsg();

        /// <summary>OAMS_TRADITIONAL_GIS_ORDER: x is easting/longitude, y northing/latitude.</summary>
        internal const int TraditionalGisOrder = 0;

        internal static byte[] ToUtf8(string value)
        {
            return value == null ? null : Encoding.UTF8.GetBytes(value + "\0");
        }

        internal static string FromUtf8(IntPtr text)
        {
            if (text == IntPtr.Zero)
            {
                return null;
            }
            int length = 0;
            while (Marshal.ReadByte(text, length) != 0)
            {
                length++;
            }
            var bytes = new byte[length];
            Marshal.Copy(text, bytes, 0, length);
            return Encoding.UTF8.GetString(bytes);
        }

        internal static string LastError()
        {
            return FromUtf8(CPLGetLastErrorMsg());
        }
    }
}
