using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using OSGeo.OSR;

namespace GeoEngineCLR
{
    public abstract partial class MRasterSource
    {
        public unsafe MColorBalancingParams ColorBalancing
        {
            get
            {
                TelveLix.ColorBalancingParams* p = (TelveLix.ColorBalancingParams*)Module1.GetNativeObject(this.getImp(), "ColorBalancing");
                return p == null ? null : new MColorBalancingParams(p, false);
            }
            set
            {
                if (Module1.SetNativeObject(this.getImp(), "ColorBalancing", value == null ? null : value.getImp()))
                    raise_PropertyChanged(this, new PropertyChangedEventArgs("ColorBalancing"));
            }
        }

        /// <summary>
        /// The properties of the image as read from the input, before scaling and cropping.
        /// </summary>
        public unsafe MImageProps InputImageProps
        {
            get
            {
                TelveLix.LTIImage* image = Module1.RasterSourceGetInputImageProps(this.getImp());
                return image == null ? null : new MImageProps(image);
            }
        }

        /// <summary>
        /// The output image (reprojected when the source has a target CRS) without the cropping
        /// applied.
        /// </summary>
        public unsafe MImageProps OutputImagePropsWithoutCropping
        {
            get
            {
                TelveLix.LTIImage* image = Module1.RasterSourceGetOutputImagePropsWithoutCropping(this.getImp());
                return image == null ? null : new MImageProps(image);
            }
        }

        /// <summary>
        /// Ground size of one pixel in degrees, as last set for the source.
        /// </summary>
        public double WGS84PixelResolution
        {
            get { return _wgs84PixelResolution; }
            set { _wgs84PixelResolution = value; }
        }

        public new MRasterSource copy()
        {
            return (MRasterSource)base.copy();
        }

        public static unsafe MRasterSource wrap(TelveLix.RasterSource* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
        {
            return MDataSource.wrap((TelveLix.DataSource*)imp, ownimp) as MRasterSource;
        }

        /// <summary>
        /// Reads the input image's properties now; path names another file to read them from, null
        /// the source's own file.
        /// </summary>
        public unsafe void SetupInputImageProps(string path)
        {
            Module1.SetupInputImageProps(this.getImp(), path ?? FirstPath);
        }

        /// <summary>
        /// The image metadata of one NITF image segment, or null when the source has none.
        /// </summary>
        public unsafe MNITFImageMetadataParams GetNITFImageMetadata(int imageIndex, int segmentIndex)
        {
            TelveLix.NITFImageMetadataParams* p = Module1.GetNitfImageMetadata(this.getImp(), imageIndex, segmentIndex);
            return p == null ? null : new MNITFImageMetadataParams(p, false);
        }

        /// <summary>
        /// Moves a box from one CRS into another: its four corners are transformed and the box
        /// around them taken. A box between equal CRSs, or to or from no CRS, stays as it is; false
        /// when the transformation cannot be made.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool transformBounds(CoordinateReferenceSystem fromCrs, double xMin, double xMax, double yMin, double yMax,
            CoordinateReferenceSystem toCrs, out double outXMin, out double outXMax, out double outYMin, out double outYMax)
        {
            outXMin = xMin;
            outXMax = xMax;
            outYMin = yMin;
            outYMax = yMax;
            if (CoordinateReferenceSystem.IsNullOrEmpty(fromCrs) || CoordinateReferenceSystem.IsNullOrEmpty(toCrs)
                || fromCrs.WktEquals(toCrs))
                return true;
            try
            {
                using (SpatialReference from = new SpatialReference(fromCrs.WKT))
                using (SpatialReference to = new SpatialReference(toCrs.WKT))
                using (CoordinateTransformation transformation = new CoordinateTransformation(from, to))
                {
                    outXMin = outYMin = double.MaxValue;
                    outXMax = outYMax = double.MinValue;
                    foreach (double[] corner in new[] { new[] { xMin, yMin, 0 }, new[] { xMax, yMin, 0 }, new[] { xMin, yMax, 0 }, new[] { xMax, yMax, 0 } })
                    {
                        transformation.TransformPoint(corner);
                        outXMin = Math.Min(outXMin, corner[0]);
                        outXMax = Math.Max(outXMax, corner[0]);
                        outYMin = Math.Min(outYMin, corner[1]);
                        outYMax = Math.Max(outYMax, corner[1]);
                    }
                }
            }
            catch (ApplicationException)
            {
                return false;
            }
            return true;
        }
    }
}
