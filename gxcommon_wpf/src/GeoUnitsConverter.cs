/*
 * Turns a unit name into display text, title-cased with fixed en-US rules, with a few known unit
 * names replaced by plural short forms; conversion back does nothing.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace gxcommon_wpf
{
    [ValueConversion(typeof(string), typeof(string))]
    public class GeoUnitsConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string newString = string.Empty;
            String oldString = value as String;
            if( oldString != null ) {
                // Title-casing uses en-US rules whatever the user's culture, while the checks
                // below compare the original text, so "degree" or "deg" both give "Degrees", but
                // "decimal degree" keeps its title-cased form "Decimal Degree".
                newString = new CultureInfo( "en-US", false ).TextInfo.ToTitleCase( oldString );

                // Hack for specific situations to make 'common sense'
                if( oldString.Equals( "metre", StringComparison.CurrentCultureIgnoreCase ) )
                    newString = "Meters";
                else if( oldString.StartsWith( "deg", StringComparison.CurrentCultureIgnoreCase ) )
                    newString = "Degrees";
                else if( oldString.Equals( "US survey foot", StringComparison.CurrentCultureIgnoreCase ) )
                    newString = "Feet";
                else if( oldString.Equals( "foot", StringComparison.CurrentCultureIgnoreCase ) )
                    newString = "Feet";
                else if( oldString.Equals( "Statute mile", StringComparison.CurrentCultureIgnoreCase ) )
                    newString = "Miles";

            }
            // A null or non-string value gives an empty string.
            return newString;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
        #endregion
    }
}
