using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace gxcommon_wpf
{
    /// <summary>
    /// Converts a boolean value to a WPF visibility value.
    /// </summary>
    [ValueConversion(typeof(bool), typeof(Visibility))]
    public sealed class BooleanToVisibilityConverter : IValueConverter
    {

        #region IValueConverter Members


        /// <summary>Convert a boolean  value to a Visibility value</summary>
        /// <param name="value">Value that is produced by the binding target</param>
        /// <param name="targetType">Type of binding target property</param>
        /// <param name="parameter">Optional converter parameter</param>
        /// <param name="culture">Culture to use in converter</param>
        /// <returns>The value to be passed to the binding source</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-bool value counts as false, so it becomes Collapsed unless inverted.
            bool boolValue = false;
            if (value is bool?)
                boolValue = (bool)(value as bool?);

            string returnBoolean = parameter as string;
            bool inverse = false;
            // Convert takes the inverse flag as a string such as "True", because XAML passes
            // string parameters; text that does not parse leaves the value as it is.
            if (returnBoolean != null && bool.TryParse(returnBoolean, out inverse))
                if (inverse)
                    boolValue = !boolValue;

            // Collapsed rather than Hidden, so a false value takes up no layout space.
            return (boolValue) ? Visibility.Visible : Visibility.Collapsed;
        }
        /// <summary>Convert a Visibility value to a boolean value</summary>
        /// <param name="value">Value produced by binding source</param>
        /// <param name="targetType">Type to convert to</param>
        /// <param name="parameter">Optional converter parameter</param>
        /// <param name="culture">Culture to use in converter</param>
        /// <returns>The value to be passed to the binding target</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool boolValue = false;
            if (value is Visibility?) {
                Visibility visibility = (Visibility)(value as Visibility?);
                boolValue = (visibility == Visibility.Visible);
            }

            // ConvertBack only inverts when the parameter is an actual boxed bool, so the string
            // "True" that Convert accepts is ignored here.
            bool? returnBoolean = parameter as bool?;
            if (returnBoolean.HasValue && returnBoolean.Value)
                boolValue = !boolValue;

            return boolValue;
        }

        #endregion
    }
}
