using System;
using System.ComponentModel;
using System.Reflection;
using Kepler;

namespace gxcommon_wpf
{
    /// <summary>
    /// Display texts of enum values.
    /// </summary>
    public static class EnumDescriptions
    {
        /// <summary>
        /// The value's [Description] text, or its name when it has none.
        /// </summary>
        public static string GetAttributeDescription(this Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            var attribute = field == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return attribute != null ? attribute.Description : value.ToString();
        }

        /// <summary>
        /// The file extension of an output format (GxUtils.GetExtensionForOutputFormat).
        /// </summary>
        public static string GetExtensionForOutputFormat(this OutputFormatENUM format)
        {
            return GxUtils.GetExtensionForOutputFormat(format);
        }
    }
}
