using System;
using System.Globalization;
using System.Windows.Data;
using TelveLix.LidarAppSupport;

namespace gxcommon_wpf
{
    /// <summary>
    /// Shows the jobs' output format (values[0]) only when all jobs share it (values[1] is the
    /// format's MultiState); writes a chosen format back to the first binding only.
    /// </summary>
    public class OutputFormatMultiStateConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return values[1] is MultiState state && state == MultiState.Identical ? values[0] : null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return new[] { value ?? Binding.DoNothing, Binding.DoNothing };
        }
    }
}
