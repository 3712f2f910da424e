using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using TelveLix.LidarSDK;

namespace TelveLix.LidarAppSupport
{
    /// <summary>
    /// Shows a channel data type as text, e.g. DataType.UINT16 as "Unsigned 16-bit integer".
    /// </summary>
    public class DatatypeToStringConverter : IValueConverter
    {
        public static string ToText(DataType dataType)
        {
            switch (dataType)
            {
                case DataType.UINT8: return "Unsigned 8-bit integer";
                case DataType.SINT8: return "Signed 8-bit integer";
                case DataType.UINT16: return "Unsigned 16-bit integer";
                case DataType.SINT16: return "Signed 16-bit integer";
                case DataType.UINT32: return "Unsigned 32-bit integer";
                case DataType.SINT32: return "Signed 32-bit integer";
                case DataType.UINT64: return "Unsigned 64-bit integer";
                case DataType.SINT64: return "Signed 64-bit integer";
                case DataType.FLOAT32: return "32-bit floating point";
                case DataType.FLOAT64: return "64-bit floating point";
                default: return "Indeterminate";
            }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is DataType ? ToText((DataType)value) : "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Enum.GetValues(typeof(DataType)).Cast<DataType>().FirstOrDefault(d => ToText(d) == value as string);
        }
    }
}
