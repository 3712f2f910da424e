/*
 * Turns a bound value into a boolean saying whether it equals the converter parameter, flipped
 * when Reverse is set, and turns that boolean back into the parameter.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Effects;
using System.Globalization;

namespace gxcommon_wpf
{
    public class EnumBooleanConverter : IValueConverter
    {
        public bool Reverse { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool result = value != null && value.Equals(parameter);
            return Reverse ? !result : result;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            // Only the matching state writes the parameter back; the other state leaves the source
            // as it is.
            if (!value.Equals(!Reverse))
                return Binding.DoNothing;
            return parameter;
        }
    }
}
