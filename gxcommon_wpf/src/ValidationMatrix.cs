/*
 * Holds two plain data types: a log record for job messages and a table of what each output format
 * accepts. The table is a static list built once, when OutputFormatConstraints is first used, so
 * every reader shares the same twelve entries. Each entry pairs one Kepler output format with
 * flags for input kind, signed and floating-point samples, composite mosaic and colour models.
 */
using System.Collections.Generic;

namespace gxcommon_wpf
{
  /// <summary>
  /// One log line tied to a job; every member is settable, so it can be filled with an object
  /// initializer.
  /// </summary>
  public class LogEntry
  {
    /// <summary>
    /// Severity names in rising order, so their underlying values run from 0 for Debug to 3 for
    /// Fail.
    /// </summary>
    public enum Level
    {
      Debug,
      Info,
      Warn,
      Fail
    }
    public System.DateTime Time { get; set; }
    /// <summary>
    /// Kept as text rather than as a Level value, so any string can appear here.
    /// </summary>
    public string Status { get; set; }
    /// <summary>
    /// Numeric id of the job that produced the message.
    /// </summary>
    public int JobID { get; set; }

    public string Message { get; set; }
  }

  /// <summary>
  /// Describes what one output format takes; the flags only have meaning together with
  /// OutputFormat, the key they describe.
  /// </summary>
  public class OutputFormatConstraints
  {
    public Kepler.OutputFormatENUM OutputFormat { get; set; }
    /// <summary>
    /// In the table, each entry sets exactly one of this and SupportsRasterInputs to true, so a
    /// format takes either lidar or raster input, never both.
    /// </summary>
    public bool SupportsLidarInputs { get; set; }
    public bool SupportsRasterInputs { get; set; }
    public bool SupportsSignedData { get; set; }
    public bool SupportsFloatingPointData { get; set; }
    public bool SupportsCompositeMosaic { get; set; }
    public bool SupportsCMYK { get; set; }
    /// <summary>
    /// In the table this is true only for MG4R, MG3 and MG2, each of which also has SupportsCMYK
    /// true, so there 16-bit CMYK always comes with plain CMYK.
    /// </summary>
    public bool Supports16BitCMYK { get; set; }

    /// <summary>
    /// Each format appears once, so a lookup by OutputFormat finds at most one entry, and a format
    /// missing from the list has no constraints recorded. For example, GeoTIFF takes floating-point
    /// but not signed data, and CMYK but not 16-bit CMYK, while MG3 takes neither signed nor
    /// floating-point samples. The lidar formats MG4L, LAS, LAZ and BPF all have composite mosaic
    /// and CMYK off.
    /// </summary>
    public static List<OutputFormatConstraints> OutputFormatMatrix = new List<OutputFormatConstraints>()
    {
      new OutputFormatConstraints() { OutputFormat = Kepler.OutputFormatENUM.OutputFormat_MG4L,
        SupportsLidarInputs = true, SupportsRasterInputs = false, SupportsSignedData = true, SupportsFloatingPointData = true, SupportsCompositeMosaic = false,
        SupportsCMYK = false, Supports16BitCMYK = false },
      new OutputFormatConstraints() { OutputFormat = Kepler.OutputFormatENUM.OutputFormat_MG4R,
        SupportsLidarInputs = false, SupportsRasterInputs = true, SupportsSignedData = true, SupportsFloatingPointData = true, SupportsCompositeMosaic = true,
        SupportsCMYK = true, Supports16BitCMYK = true },
      new OutputFormatConstraints() { OutputFormat = Kepler.OutputFormatENUM.OutputFormat_MG3,
        SupportsLidarInputs = false, SupportsRasterInputs = true, SupportsSignedData = false, SupportsFloatingPointData = false, SupportsCompositeMosaic = true,
        SupportsCMYK = true, Supports16BitCMYK = true },
      new OutputFormatConstraints() { OutputFormat = Kepler.OutputFormatENUM.OutputFormat_GeoTIFF,
        SupportsLidarInputs = false, SupportsRasterInputs = true, SupportsSignedData = false, SupportsFloatingPointData = true, SupportsCompositeMosaic = false,
        SupportsCMYK = true, Supports16BitCMYK = false },
      new OutputFormatConstraints() { OutputFormat = Kepler.OutputFormatENUM.OutputFormat_MG2,
        SupportsLidarInputs = false, SupportsRasterInputs = true, SupportsSignedData = true, SupportsFloatingPointData = true, SupportsCompositeMosaic = false,
        SupportsCMYK = true, Supports16BitCMYK = true },
      new OutputFormatConstraints() { OutputFormat = Kepler.OutputFormatENUM.OutputFormat_GMLJP2,
        SupportsLidarInputs = false, SupportsRasterInputs = true, SupportsSignedData = true, SupportsFloatingPointData = false, SupportsCompositeMosaic = false,
        SupportsCMYK = false, Supports16BitCMYK = false },
      new OutputFormatConstraints() { OutputFormat = Kepler.OutputFormatENUM.JPEG2000,
        SupportsLidarInputs = false, SupportsRasterInputs = true, SupportsSignedData = true, SupportsFloatingPointData = false, SupportsCompositeMosaic = false,
        SupportsCMYK = false, Supports16BitCMYK = false },
      new OutputFormatConstraints() { OutputFormat = Kepler.OutputFormatENUM.OutputFormat_LAS,
        SupportsLidarInputs = true, SupportsRasterInputs = false, SupportsSignedData = true, SupportsFloatingPointData = true, SupportsCompositeMosaic = false,
        SupportsCMYK = false, Supports16BitCMYK = false },
      new OutputFormatConstraints() { OutputFormat = Kepler.OutputFormatENUM.OutputFormat_LAZ,
        SupportsLidarInputs = true, SupportsRasterInputs = false, SupportsSignedData = true, SupportsFloatingPointData = true, SupportsCompositeMosaic = false,
        SupportsCMYK = false, Supports16BitCMYK = false },
      new OutputFormatConstraints() { OutputFormat = Kepler.OutputFormatENUM.OutputFormat_BPF,
        SupportsLidarInputs = true, SupportsRasterInputs = false, SupportsSignedData = true, SupportsFloatingPointData = true, SupportsCompositeMosaic = false,
        SupportsCMYK = false, Supports16BitCMYK = false },
      new OutputFormatConstraints() { OutputFormat = Kepler.OutputFormatENUM.OutputFormat_NITF,
        SupportsLidarInputs = false, SupportsRasterInputs = true, SupportsSignedData = true, SupportsFloatingPointData = false, SupportsCompositeMosaic = true,
        SupportsCMYK = false, Supports16BitCMYK = false },
      new OutputFormatConstraints() { OutputFormat = Kepler.OutputFormatENUM.OutputFormat_NITFJP2,
        SupportsLidarInputs = false, SupportsRasterInputs = true, SupportsSignedData = true, SupportsFloatingPointData = false, SupportsCompositeMosaic = true,
        SupportsCMYK = false, Supports16BitCMYK = false }
    };

  }
}
