namespace GeoEngineCLR
{
    /// <summary>
    /// Size, bands, sample type and geographic placement of an image. The native image belongs to
    /// its source; these props only point at it.
    /// </summary>
    public partial class MImageProps
    {
        public unsafe MImageProps(TelveLix.LTIImage* imp)
        {
            m_imp = imp;
        }

        public unsafe uint Width
        {
            get { return Module1.GetNativeValue<uint>(m_imp, "Width"); }
        }

        public unsafe uint Height
        {
            get { return Module1.GetNativeValue<uint>(m_imp, "Height"); }
        }

        public unsafe ushort NumBands
        {
            get { return Module1.GetNativeValue<ushort>(m_imp, "NumBands"); }
        }

        /// <summary>
        /// The colour bands, not counting an alpha band.
        /// </summary>
        public unsafe ushort NumBandsWithoutAlpha
        {
            get
            {
                ushort bands = NumBands;
                return Module1.GetNativeValue<bool>(m_imp, "HasAlpha") && bands > 0 ? (ushort)(bands - 1) : bands;
            }
        }

        public unsafe PixelDataTypeENUM DataType
        {
            get { return (PixelDataTypeENUM)Module1.ImageGetDataType(m_imp); }
        }

        public unsafe ColorSpaceType ColorSpace
        {
            get { return (ColorSpaceType)Module1.GetNativeValue<int>(m_imp, "ColorSpace"); }
        }

        /// <summary>
        /// Ground size of a pixel; the y resolution is negative for north-up images.
        /// </summary>
        public unsafe void GetResolution(ref double xResolution, ref double yResolution)
        {
            xResolution = Module1.GetNativeValue<double>(m_imp, "XRes");
            yResolution = Module1.GetNativeValue<double>(m_imp, "YRes");
        }

        /// <summary>
        /// The ground box of the image: through the outer pixel centres when pixelCenters is true,
        /// else along the outer pixel edges.
        /// </summary>
        public unsafe void GetGeoExtent(bool pixelCenters, out double xMin, out double yMax, out double xMax, out double yMin)
        {
            double xRes = 0, yRes = 0;
            GetResolution(ref xRes, ref yRes);
            double ulx = Module1.GetNativeValue<double>(m_imp, "ULX");
            double uly = Module1.GetNativeValue<double>(m_imp, "ULY");
            double x0 = ulx, x1 = ulx + Width * xRes;
            double y0 = uly, y1 = uly + Height * yRes;
            if (pixelCenters)
            {
                x0 += xRes / 2;
                x1 -= xRes / 2;
                y0 += yRes / 2;
                y1 -= yRes / 2;
            }
            xMin = System.Math.Min(x0, x1);
            xMax = System.Math.Max(x0, x1);
            yMin = System.Math.Min(y0, y1);
            yMax = System.Math.Max(y0, y1);
        }

        /// <summary>
        /// The image belongs to its source, so only the pointer is dropped.
        /// </summary>
        private unsafe void ReleaseNativeResources()
        {
            m_imp = null;
        }

        private void ReleaseResources()
        {
            ReleaseNativeResources();
        }
    }
}
