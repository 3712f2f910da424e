/*
 * Bit flags naming the output formats a caller wants offered. They are passed as the iFormats mask
 * to GxUtils.InitializeOutputFormatList, which tests the same numeric values as literals.
 */
namespace Kepler
{
    public class Constants
    {
        public static int iOUTPUTFORMAT_INCLUDE_MG2;

        public static int iOUTPUTFORMAT_INCLUDE_MG3;

        public static int iOUTPUTFORMAT_INCLUDE_JP2;

        public static int iOUTPUTFORMAT_INCLUDE_GMLJP2;

        public static int iOUTPUTFORMAT_INCLUDE_NITF;

        public static int iOUTPUTFORMAT_INCLUDE_NITFJP2;

        public static int iOUTPUTFORMAT_INCLUDE_GEOTIFF;

        public static int iOUTPUTFORMAT_INCLUDE_MG4;

        /// <summary>
        /// Each value is a distinct bit from 1 to 128, so flags combine with OR: MG4 | GeoTIFF =
        /// 128 + 64 = 192.
        /// </summary>
        static Constants()
        {
            iOUTPUTFORMAT_INCLUDE_MG4 = 128;
            iOUTPUTFORMAT_INCLUDE_GEOTIFF = 64;
            iOUTPUTFORMAT_INCLUDE_NITFJP2 = 32;
            iOUTPUTFORMAT_INCLUDE_NITF = 16;
            iOUTPUTFORMAT_INCLUDE_GMLJP2 = 8;
            iOUTPUTFORMAT_INCLUDE_JP2 = 4;
            iOUTPUTFORMAT_INCLUDE_MG3 = 2;
            iOUTPUTFORMAT_INCLUDE_MG2 = 1;
        }

        public Constants()
        {
        }
    }
}
