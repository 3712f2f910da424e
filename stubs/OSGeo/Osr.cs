// Stand-in for GDAL's C# binding OSGeo.OSR: a coordinate system read from WKT and a transformation
// between two of them, bound to Debian's libgdal32 through its C API.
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
