/*
 * Maps encoder enums to display names and output file names through Kepler.Strings resource
 * lookups. It also reports publish cancellation from two static flags on PublishImagesDlg and
 * provides fixed-result callbacks for tile stages, pixel lookup tables and overlay keys. The name
 * lookups keep no state of their own. The cancel check reads only the PublishImagesDlg flags, so
 * its answer changes as soon as either flag is set.
 */
using System.Runtime.InteropServices;
using TelveLix;

internal partial class Module1
{
    /// <summary>
    /// A format whose value is 0 is kept and every other value is replaced with Standard, so only
    /// format 0 or Standard ever reaches bxw.
    /// </summary>
    internal static unsafe string GetDespecklingFormatName(DespecklingParams.Format format)
    {
        DespecklingParams.Format supported;
        if (format == 0)
        {
            supported = format;
        }
        else
        {
            supported = DespecklingParams.Format.Standard;
        }
        format = supported;
        // new string(sbyte*) copies the null-terminated text that bxw points to into a managed
        // string, so the result does not depend on that buffer afterwards.
        return new string(bxw(format));
    }

    /// <summary>
    /// Each of the eight LTI data types has its own resource key; any other value, including
    /// out-of-range casts, gets the UNKNOWN resource text.
    /// </summary>
    internal static string GetDataTypeName(LTIDataType dataType)
    {
        string name;
        switch (dataType)
        {
            case LTIDataType.LTI_DATATYPE_UINT8:
                name = Kepler.Strings.GetString("DATATYPE_UINT8");
                break;
            case LTIDataType.LTI_DATATYPE_SINT8:
                name = Kepler.Strings.GetString("DATATYPE_SINT8");
                break;
            case LTIDataType.LTI_DATATYPE_UINT16:
                name = Kepler.Strings.GetString("DATATYPE_UINT16");
                break;
            case LTIDataType.LTI_DATATYPE_SINT16:
                name = Kepler.Strings.GetString("DATATYPE_SINT16");
                break;
            case LTIDataType.LTI_DATATYPE_UINT32:
                name = Kepler.Strings.GetString("DATATYPE_UINT32");
                break;
            case LTIDataType.LTI_DATATYPE_SINT32:
                name = Kepler.Strings.GetString("DATATYPE_SINT32");
                break;
            case LTIDataType.LTI_DATATYPE_FLOAT32:
                name = Kepler.Strings.GetString("DATATYPE_FLOAT32");
                break;
            case LTIDataType.LTI_DATATYPE_FLOAT64:
                name = Kepler.Strings.GetString("DATATYPE_FLOAT64");
                break;
            default:
                name = Kepler.Strings.GetString("UNKNOWN");
                break;
        }
        return name;
    }

    /// <summary>
    /// A null or empty path returns the empty string at once, before the format is looked at.
    /// </summary>
    internal static string GetOutputFileName(string fullPath, EncodeProps.OutputFormatENUM outputType)
    {
        string result = "";
        if (fullPath == null || fullPath.Length == 0)
        {
            return result;
        }

        // The format groups share one resource extension each: for example, OutputFormat_MG3 on a
        // path ending in .tif swaps that extension for the MRSID_EXTENSION text. Formats not
        // listed keep the path as given.
        switch (outputType)
        {
            case EncodeProps.OutputFormatENUM.OutputFormat_MG2:
            case EncodeProps.OutputFormatENUM.OutputFormat_MG3:
            case EncodeProps.OutputFormatENUM.OutputFormat_MG4R:
                result = Kepler.Strings.ReplaceExtension(fullPath, Kepler.Strings.GetString("MRSID_EXTENSION"));
                break;
            case EncodeProps.OutputFormatENUM.JPEG2000:
            case EncodeProps.OutputFormatENUM.OutputFormat_GMLJP2:
                result = Kepler.Strings.ReplaceExtension(fullPath, Kepler.Strings.GetString("JPEG2000_EXTENSION"));
                break;
            case EncodeProps.OutputFormatENUM.OutputFormat_NITFJP2:
            case EncodeProps.OutputFormatENUM.OutputFormat_NITF:
                result = Kepler.Strings.ReplaceExtension(fullPath, Kepler.Strings.GetString("NITF_EXTENSION"));
                break;
            case EncodeProps.OutputFormatENUM.OutputFormat_GeoTIFF:
                result = Kepler.Strings.ReplaceExtension(fullPath, Kepler.Strings.GetString("GEOTIFF_EXTENSION"));
                break;
            default:
                // string.Copy returns a new string instance with the same text, so the caller
                // never gets back the very object it passed in.
                result = string.Copy(fullPath);
                break;
        }
        return result;
    }

    /// <summary>
    /// The interrupt argument is not read. The result is 1 when either the cancel-all or the
    /// cancel-current flag is set and 0 when both are clear, so a caller sees the same interrupt
    /// for both kinds of cancel.
    /// </summary>
    internal static unsafe uint IsPublishInterrupted(Kepler.PublishInterrupt* interrupt)
    {
        if (!Kepler.PublishImagesDlg.bCANCELALLJOBS && !Kepler.PublishImagesDlg.bCANCELCURRENTJOB)
        {
            return 0u;
        }
        return 1u;
    }

    internal static unsafe LTIPixelLookupTable* GetPixelLookupTable(LTIViewerImageStageManager* manager, uint index)
    {
        return null;
    }

    internal static unsafe uint SetTileStage(SimpleImageStageManager* manager, uint tileId, LTIImageStage* imageStage, LTIImagelet* streaming)
    {
        return 0u;
    }

    internal static unsafe uint ReleaseTile(SimpleImageStageManager* manager, uint tileId)
    {
        return 0u;
    }

    internal static unsafe uint GetTilePipeline(SimpleImageStageManager* manager, uint tileId, LTIImageStage** pipeline)
    {
        return 0u;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HandleKey(StatusOverlay* overlay, dp* viewerPos, uint flags, int key)
    {
        return false;
    }
}
