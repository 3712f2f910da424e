namespace Kepler
{
    /// <summary>
    /// Output formats. The values equal those of the native
    /// TelveLix.EncodeProps.OutputFormatENUM, which is converted to and from this enum by number;
    /// JobCollection.HasEncodeJobs/HasDecodeJobs classify formats by these numbers.
    /// </summary>
    public enum OutputFormatENUM
    {
        OUTPUT_NOTSET = 0,
        OutputFormat_MG2 = 1,
        OutputFormat_MG3 = 2,
        OutputFormat_MG4R = 3,
        OutputFormat_MG4L = 4,
        JPEG2000 = 5,
        OutputFormat_GMLJP2 = 6,
        OutputFormat_GeoTIFF = 7,
        OutputFormat_NITF = 8,
        OutputFormat_NITFJP2 = 9,
        OutputFormat_LAS = 10,
        OutputFormat_LAZ = 11,
        OutputFormat_BPF = 12
    }
}
