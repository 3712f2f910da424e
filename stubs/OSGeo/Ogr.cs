// Stand-in for GDAL's C# binding OSGeo.OGR: the vector-data members the program calls (open a
// file read-only, walk its first layer's fields and features, read geometry type, validity, FID
// and field text, reproject geometry), bound to Debian's libgdal32 through its C API.
using System;
using OSGeo.OSR;

namespace OSGeo.OGR
{
    public enum wkbGeometryType
    {
        wkbPolygon = 3,
        wkbMultiPolygon = 6,
        wkbPolygon25D = unchecked((int)0x80000003),
        wkbMultiPolygon25D = unchecked((int)0x80000006)
    }

    public static class Ogr
    {
        public static void RegisterAll()
        {
            GdalNative.OGRRegisterAll();
        }

        /// <summary>Opens a vector data source; null when GDAL cannot open it.</summary>
        public static DataSource Open(string utf8Path, int update)
        {
            IntPtr handle = GdalNative.OGROpen(GdalNative.ToUtf8(utf8Path), update, IntPtr.Zero);
            return handle == IntPtr.Zero ? null : new DataSource(handle);
        }
    }

    public class DataSource : IDisposable
    {
        private IntPtr _handle;

        internal DataSource(IntPtr handle)
        {
            _handle = handle;
        }

        ~DataSource()
        {
            Dispose();
        }

        public int GetLayerCount()
        {
            return GdalNative.OGR_DS_GetLayerCount(_handle);
        }

        /// <summary>The layer belongs to this data source, which it keeps alive.</summary>
        public Layer GetLayerByIndex(int index)
        {
            IntPtr layer = GdalNative.OGR_DS_GetLayer(_handle, index);
            return layer == IntPtr.Zero ? null : new Layer(layer, this);
        }

        public void Dispose()
        {
            if (_handle != IntPtr.Zero)
            {
                GdalNative.OGR_DS_Destroy(_handle);
                _handle = IntPtr.Zero;
            }
            GC.SuppressFinalize(this);
        }
    }

    public class Layer
    {
        private readonly IntPtr _handle;
        private readonly DataSource _owner;

        internal Layer(IntPtr handle, DataSource owner)
        {
            _handle = handle;
            _owner = owner;
        }

        public FeatureDefn GetLayerDefn()
        {
            return new FeatureDefn(GdalNative.OGR_L_GetLayerDefn(_handle), this);
        }

        public void ResetReading()
        {
            GdalNative.OGR_L_ResetReading(_handle);
        }

        /// <summary>The next feature, owned by the caller; null after the last one.</summary>
        public Feature GetNextFeature()
        {
            IntPtr feature = GdalNative.OGR_L_GetNextFeature(_handle);
            return feature == IntPtr.Zero ? null : new Feature(feature);
        }

        /// <summary>The layer's coordinate system, or null when it has none.</summary>
        public SpatialReference GetSpatialRef()
        {
            IntPtr srs = GdalNative.OGR_L_GetSpatialRef(_handle);
            if (srs == IntPtr.Zero)
            {
                return null;
            }
            // The layer owns its reference; the wrapper takes one of its own.
            GdalNative.OSRReference(srs);
            return new SpatialReference(srs);
        }
    }

    public class FeatureDefn
    {
        private readonly IntPtr _handle;
        private readonly Layer _owner;

        internal FeatureDefn(IntPtr handle, Layer owner)
        {
            _handle = handle;
            _owner = owner;
        }

        public int GetFieldCount()
        {
            return GdalNative.OGR_FD_GetFieldCount(_handle);
        }

        public FieldDefn GetFieldDefn(int index)
        {
            IntPtr field = GdalNative.OGR_FD_GetFieldDefn(_handle, index);
            return field == IntPtr.Zero ? null : new FieldDefn(field, this);
        }
    }

    public class FieldDefn
    {
        private readonly IntPtr _handle;
        private readonly FeatureDefn _owner;

        internal FieldDefn(IntPtr handle, FeatureDefn owner)
        {
            _handle = handle;
            _owner = owner;
        }

        public string GetName()
        {
            return GdalNative.FromUtf8(GdalNative.OGR_Fld_GetNameRef(_handle));
        }
    }

    public class Feature : IDisposable
    {
        private IntPtr _handle;

        internal Feature(IntPtr handle)
        {
            _handle = handle;
        }

        ~Feature()
        {
            Dispose();
        }

        /// <summary>The feature's geometry (owned by the feature), or null when it has none.</summary>
        public Geometry GetGeometryRef()
        {
            IntPtr geometry = GdalNative.OGR_F_GetGeometryRef(_handle);
            return geometry == IntPtr.Zero ? null : new Geometry(geometry, this);
        }

        public long GetFID()
        {
            return GdalNative.OGR_F_GetFID(_handle);
        }

        public string GetFieldAsString(int index)
        {
            return GdalNative.FromUtf8(GdalNative.OGR_F_GetFieldAsString(_handle, index));
        }

        public void Dispose()
        {
            if (_handle != IntPtr.Zero)
            {
                GdalNative.OGR_F_Destroy(_handle);
                _handle = IntPtr.Zero;
            }
            GC.SuppressFinalize(this);
        }
    }

    public class Geometry
    {
        private readonly IntPtr _handle;
        private readonly Feature _owner;

        internal Geometry(IntPtr handle, Feature owner)
        {
            _handle = handle;
            _owner = owner;
        }

        public wkbGeometryType GetGeometryType()
        {
            return (wkbGeometryType)GdalNative.OGR_G_GetGeometryType(_handle);
        }

        public bool IsValid()
        {
            return GdalNative.OGR_G_IsValid(_handle) != 0;
        }

        /// <summary>Reprojects the geometry in place; returns GDAL's OGRErr (0 on success).</summary>
        public int Transform(CoordinateTransformation transformation)
        {
            return GdalNative.OGR_G_Transform(_handle, transformation.Handle);
        }
    }
}
