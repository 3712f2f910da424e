using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;
using TelveLix.LidarAppSupport;

namespace gxcommon_wpf
{
    /// <summary>
    /// Creates a string that indicates what the point range is for a given
    /// lidar document.
    /// 
    /// Takes three values: firstreturn (double), lastreturn (double), and the
    /// MultiState of the range, all gotten from bindings.
    /// </summary>
    public class MultiStatePointRangeConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter,
            CultureInfo culture)
        {
            // The "as" casts give null for unset or wrongly typed bindings, so they return
            // UnsetValue instead of throwing.
            double? firstReturn = values[0] as double?;
            double? lastReturn = values[1] as double?;
            MultiState? multiState = values[2] as MultiState?;

            if (firstReturn == null
                || lastReturn == null)
                return DependencyProperty.UnsetValue;

            // The order matters: the multiple-values state is checked before the ranges are
            // formatted, so differing documents show "Multiple".
            if (multiState == MultiState.Mixed)
                return "Multiple";

            // A missing or non-MultiState third value is treated as Consistent and shows empty
            // text.
            if (multiState.GetValueOrDefault(MultiState.Consistent) == MultiState.Consistent)
                return "";

            // Infinite bounds mark a range that has not been computed yet.
            if (double.IsInfinity(firstReturn.Value)
                || double.IsInfinity(lastReturn.Value))
                return "(not initialized)";

            // Two decimals in the current thread culture; for example 1 and 3 give "[ 1.00 .. 3.00
            // ]".
            return String.Format("[ {0} .. {1} ]",
                                 firstReturn.Value.ToString("F2"),
                                 lastReturn.Value.ToString("F2"));
        }

        public object[] ConvertBack(object value,
                                    Type[] targetTypes,
                                    object parameter,
                                    CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
