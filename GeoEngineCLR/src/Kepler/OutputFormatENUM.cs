using System.ComponentModel;

namespace Kepler
{
    /// <summary>
    /// Output formats. The values equal those of the native
    /// TelveLix.EncodeProps.OutputFormatENUM, which is converted to and from this enum by number;
    /// JobCollection.HasEncodeJobs/HasDecodeJobs classify formats by these numbers.
    /// The descriptions are the names the format lists show.
    /// </summary>
    public enum OutputFormatENUM
    {
        OUTPUT_NOTSET = 0,
        [Description("MrSID Generation 2")]
        OutputFormat_MG2 = 1,
        [Description("MrSID Generation 3")]
        OutputFormat_MG3 = 2,
        [Description("MrSID Generation 4")]
        OutputFormat_MG4R = 3,
        [Description("MrSID Generation 4 LiDAR")]
        OutputFormat_MG4L = 4,
        [Description("JPEG 2000")]
        JPEG2000 = 5,
        [Description("GML JPEG 2000")]
        OutputFormat_GMLJP2 = 6,
        [Description("GeoTIFF")]
        OutputFormat_GeoTIFF = 7,
        [Description("NITF")]
        OutputFormat_NITF = 8,
        [Description("NITF JPEG 2000")]
        OutputFormat_NITFJP2 = 9,
        [Description("LAS LiDAR")]
        OutputFormat_LAS = 10,
        [Description("LAZ LiDAR")]
        OutputFormat_LAZ = 11,
        [Description("BPF LiDAR")]
        OutputFormat_BPF = 12
    }
}
