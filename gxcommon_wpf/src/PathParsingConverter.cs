using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Data;

namespace gxcommon_wpf
{
    /// <summary>
    /// Converts a file system path to one of its constituent parts.
    /// </summary>
    /// <remarks>
    /// The System.IO.Path methods are static, so they
    /// can't easily be accessed with XAML.  This converter provides a
    /// way to access them, so that they can be used in databinding.
    /// 
    /// For example, if you want to bind to the file name base (without
    /// the extension), declare the converter with
    /// WhichPathPart="FileNameNoExt" and the xaml looks like this:
    /// 
    /// Text="{Binding Path=SomePathString,
    ///               Converter={StaticResource pathParsingConverter}}"
    /// 
    /// </remarks>
    [ValueConversion(typeof(string), typeof(string))]
    public class PathParsingConverter : IValueConverter
    {
        /// <summary>
        /// Selects which System.IO.Path method Convert applies; set per converter instance in XAML.
        /// </summary>
        public enum PathParts
        {
            FullPath, FolderPath, FileNameAndExt, FileNameNoExt, Extension
        }

        public PathParts WhichPathPart { get; set; }

        #region IValueConverter Members

        public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
        {

            String filename = value as String;
            if( filename != null )
            {
                switch( this.WhichPathPart )
                {
                case PathParts.FullPath:
                    // GetFullPath resolves relative paths against the process's current directory,
                    // and it can throw on paths with invalid characters.
                    return System.IO.Path.GetFullPath( filename );
                case PathParts.FolderPath:
                    return System.IO.Path.GetDirectoryName( filename );
                case PathParts.FileNameAndExt:
                    return System.IO.Path.GetFileName( filename );
                case PathParts.FileNameNoExt:
                    return System.IO.Path.GetFileNameWithoutExtension( filename );
                case PathParts.Extension:
                    return System.IO.Path.GetExtension( filename );
                }
            }
            // UnsetValue for non-string input makes the binding use its FallbackValue or the
            // property default instead of showing null.
            return DependencyProperty.UnsetValue;
        }

        /// <summary>
        /// One-way only; returning UnsetValue leaves the source property unchanged.
        /// </summary>
        public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
        {
            // Just in case someone tries to bind to the converted value, just stop.
            return DependencyProperty.UnsetValue;
        }

        #endregion
    }
}
