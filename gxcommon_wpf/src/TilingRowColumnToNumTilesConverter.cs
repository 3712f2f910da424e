/*
 * Multiplies a row count and a column count into a tile total when both their states are
 * Identical, else leaves the target unchanged.
 */
using System;
using System.Windows.Data;
using TelveLix.LidarAppSupport;
using System.Globalization;

namespace gxcommon_wpf
{
    public class TilingRowColumnToNumTilesConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType,
            object parameter, CultureInfo culture)
        {

            MultiState? rowState = values[1] as MultiState?;
            MultiState? colState = values[3] as MultiState?;

            // values[0] and values[2] must then be boxed uint values for the casts to succeed,
            // e.g. 3 rows and 4 columns give 12.
            if (rowState == MultiState.Identical
             && colState == MultiState.Identical)
                return (uint)values[0] * (uint)values[2];

            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes,
            object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
