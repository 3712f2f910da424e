namespace GeoEngineCLR
{
    /// <summary>
    /// Resampling used by reprojection; the values equal the native LTIResampleMethod values.
    /// </summary>
    public enum ResampleMethodType
    {
        RESAMPLE_NONE = 0,
        RESAMPLE_NEAREST,
        RESAMPLE_BILINEAR,
        RESAMPLE_BICUBIC
    }
}
