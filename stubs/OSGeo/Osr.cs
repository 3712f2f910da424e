// Stand-in for GDAL's C# binding OSGeo.OSR: a coordinate system read from WKT or an EPSG code, its
// name and WKT, and a transformation of points between two of them, bound to Debian's libgdal32
// through its C API.
using System;

namespace OSGeo.OSR
{
    public class SpatialReference : IDisposable
    {
        internal IntPtr Handle { get; private set; }

        /// <summary>
        /// Parses the WKT. Axes follow the traditional GIS order (x = easting or longitude), which
        /// is the order of the coordinates the program and OGR layers use.
        /// </summary>
        public SpatialReference(string wkt)
        {
            Handle = GdalNative.OSRNewSpatialReference(GdalNative.ToUtf8(wkt));
            if (Handle == IntPtr.Zero)
            {
                throw new ApplicationException(GdalNative.LastError());
            }
            GdalNative.OSRSetAxisMappingStrategy(Handle, GdalNative.TraditionalGisOrder);
        }

        internal SpatialReference(IntPtr referencedHandle)
        {
            Handle = referencedHandle;
        }

        /// <summary>
        /// Replaces the system by the one the EPSG registry holds under code; 0 on success, else
        /// GDAL's error code.
        /// </summary>
        public int ImportFromEPSG(int code)
        {
            return GdalNative.OSRImportFromEPSG(Handle, code);
        }

        /// <summary>The system's name, or null.</summary>
        public string GetName()
        {
            return GdalNative.FromUtf8(GdalNative.OSRGetName(Handle));
        }

        /// <summary>
        /// The system as WKT; 0 on success, else GDAL's error code.
        /// </summary>
        public int ExportToWkt(out string argout)
        {
            IntPtr wkt;
            int error = GdalNative.OSRExportToWkt(Handle, out wkt);
            argout = GdalNative.FromUtf8(wkt);
            GdalNative.VSIFree(wkt);
            return error;
        }

        ~SpatialReference()
        {
            Dispose();
        }

        public void Dispose()
        {
            if (Handle != IntPtr.Zero)
            {
                GdalNative.OSRRelease(Handle);
                Handle = IntPtr.Zero;
            }
            GC.SuppressFinalize(this);
        }
    }

    public class CoordinateTransformation : IDisposable
    {
        // The systems are kept so they live as long as the transformation.
        private readonly SpatialReference _source;
        private readonly SpatialReference _target;

        internal IntPtr Handle { get; private set; }

        public CoordinateTransformation(SpatialReference source, SpatialReference target)
        {
            _source = source;
            _target = target;
            Handle = GdalNative.OCTNewCoordinateTransformation(source.Handle, target.Handle);
            if (Handle == IntPtr.Zero)
            {
                throw new ApplicationException(GdalNative.LastError());
            }
        }

        /// <summary>
        /// Moves one point { x, y, z } into the target system in place.
        /// </summary>
        public void TransformPoint(double[] inout)
        {
            double[] x = { inout[0] }, y = { inout[1] }, z = { inout[2] };
            if (GdalNative.OCTTransform(Handle, 1, x, y, z) == 0)
            {
                throw new ApplicationException(GdalNative.LastError());
            }
            inout[0] = x[0];
            inout[1] = y[0];
            inout[2] = z[0];
        }

        ~CoordinateTransformation()
        {
            Dispose();
        }

        public void Dispose()
        {
            if (Handle != IntPtr.Zero)
            {
                GdalNative.OCTDestroyCoordinateTransformation(Handle);
                Handle = IntPtr.Zero;
            }
            GC.SuppressFinalize(this);
        }
    }
}
