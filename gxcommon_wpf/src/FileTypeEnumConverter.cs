/*
 * Turns a GeoEngineCLR file format enum value into a localized display name for a WPF binding. It
 * looks up one resource key for each lidar format it knows, and it converts in one direction only.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace gxcommon_wpf
{
    [ValueConversion(typeof(GeoEngineCLR.MDataSource.FileFormat), typeof(string))]
    public class FileTypeEnumConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {

            // The nullable "as" cast gives null both for a null value and for any value that is
            // not a boxed FileFormat, so neither case throws.
            GeoEngineCLR.MDataSource.FileFormat? format
                = value as GeoEngineCLR.MDataSource.FileFormat?;

            // Non-enum input returns UnsetValue, while a known enum type with an unlisted format
            // falls through to the "UNKNOWN" string.
            if (!format.HasValue)
                return DependencyProperty.UnsetValue;

            if (format.HasValue)
            {
                // Only these five formats have their own names, so adding a format to the enum
                // needs a new case here and a matching resource key.
                switch (format.Value)
                {

                    case (GeoEngineCLR.MDataSource.FileFormat.Text):
                        // Display names come from localized resources keyed by format.
                        return Kepler.Strings.GetString("TXT_LIDAR_DISPLAY");
                    case (GeoEngineCLR.MDataSource.FileFormat.LAS):
                        return Kepler.Strings.GetString("LAS_LIDAR_DISPLAY");
                    case (GeoEngineCLR.MDataSource.FileFormat.LAZ):
                        return Kepler.Strings.GetString("LAZ_LIDAR_DISPLAY");
                    case (GeoEngineCLR.MDataSource.FileFormat.FORMAT_BPF):
                        return Kepler.Strings.GetString("BPF_LIDAR_DISPLAY"); 
                    case (GeoEngineCLR.MDataSource.FileFormat.MG4_LIDAR):
                        return Kepler.Strings.GetString("MRSID_G4_LIDAR_DISPLAY");
                }
            }

            return Kepler.Strings.GetString("UNKNOWN");
        }


        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // Any write-back throws, so every binding that uses this converter must be OneWay or
            // OneTime.
            throw new NotSupportedException();
        }
    }
}
