namespace GeoEngineCLR
{
    /// <summary>
    /// Colour spaces; the values equal the native LTIColorSpace values, to and from which they are
    /// cast.
    /// </summary>
    public enum ColorSpaceType
    {
        COLORSPACE_NONSPECIFIC = 0,
        COLORSPACE_GRAY = 1,
        RGB = 2,
        COLORSPACE_CMYK = 5,
        MULTISPECTRAL = 7
    }
}
