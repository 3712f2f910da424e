namespace GeoEngineCLR
{
    /// <summary>
    /// Pixel sample types; the values equal the native LTIDataType values, to and from which they
    /// are cast.
    /// </summary>
    public enum PixelDataTypeENUM
    {
        INVALID = 0,
        GE_DT_UINT8 = 1,
        PIXEL_DATA_TYPE_S8 = 2,
        PIXEL_DATA_TYPE_U16 = 3,
        PIXEL_DATA_TYPE_S16 = 4,
        PIXEL_DATA_TYPE_U32 = 5,
        PIXEL_DATA_TYPE_S32 = 6,
        PIXEL_DATA_TYPE_F32 = 7,
        PIXEL_DATA_TYPE_F64 = 8
    }
}
