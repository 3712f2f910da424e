using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace gxcommon_wpf
{
    //binding converter for use in MrsidUserControl.xaml
    [ValueConversion(typeof(double), typeof(string))]
    public sealed class CRConverter : IValueConverter
    {

        /// <summary>
        /// Shared by every instance of this converter, so the last typed value is remembered across
        /// all bindings that use it.
        /// </summary>
        private static string PrevValue;//used for keeping track of the previously manually entered value
        /// <summary>Convert a double value to a string</summary>
        /// <param name="value">Value produced by binding source</param>
        /// <param name="targetType">Type of binding target property</param>
        /// <param name="parameter">Optional converter parameter</param>
        /// <param name="culture">Culture to use in converter</param>
        /// <returns>The value to be passed to the binding target</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            Object returnVal = null;

            //if receive double and requesting a string then return a string of the doubel
            if (value is double && targetType == typeof(string))
                returnVal = string.Format("{0}", (double)value);

            // For a nullable bool target the value reads as checked only when the ratio is 1.0 or
            // less; for example 1.0 gives true and 20.0 gives false.
            if ( value is double && targetType == typeof( bool? ) )
            {
                returnVal = true;
                if ( (double)value > 1.0 )
                    returnVal = false;
            }

            return returnVal;
        }

        /// <summary>Convert a value</summary>
        /// <param name="value">Value that is produced by the binding target</param>
        /// <param name="targetType">Type to convert to</param>
        /// <param name="parameter">Optional converter parameter</param>
        /// <param name="culture">Culture to use in converter</param>
        /// <returns>The value to be passed to the binding source</returns>
        public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
        {
            double newVal = 1.0;
            //If the target is a string then convert it to a double
            if ( value is string ) {
                // Text that is not a number leaves the source's ratio as it was.
                if ( !Double.TryParse( (string)value, out newVal ) )
                    return Binding.DoNothing;
                // Remembered so that unchecking the box later restores the ratio the user typed.
                PrevValue = (string)value;
            }

            if( value is bool )
            {
                if( (bool)value )
                    newVal = 1.0;
                else
                {
                    if( PrevValue == null )
                    {
                        // With nothing typed yet, unchecking falls back to a ratio of 20.
                        PrevValue = "20.0";
                    }
                    Double.TryParse( PrevValue, out newVal );
                }
            }


            //return the double value
            return newVal;
        }
    }


}
