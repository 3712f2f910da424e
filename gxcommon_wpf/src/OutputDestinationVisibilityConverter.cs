/*
 * Picks which of three output destination controls is visible from a MultiExpressServerParams
 * object; each control passes its Target as parameter and is visible only when that target is
 * chosen, otherwise Hidden, which keeps its layout space.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;
using GeoEngineCLR; // MultiExpressServerParams

namespace gxcommon_wpf
{
    public class OutputDestinationVisibilityConverter : IValueConverter
    {
        public enum Target
        {
            FileChooser,
            ExpressServerLabal,
            MultipleLabal
        }

        public object Convert(object valueX, Type targetType,
            object parameter, CultureInfo culture)
        {
            Target result = Target.FileChooser;
            MultiExpressServerParams pmd1 = valueX as MultiExpressServerParams;
            if (pmd1 != null)
            {
                // Invalid values choose the file chooser; one shared value picks the server label
                // when Publish is true, and differing values pick the multiple label.
                if (pmd1.MultiPublish.ValidValues)
                {
                    if (pmd1.MultiPublish.SingleValue)
                        result = pmd1.Publish ? Target.ExpressServerLabal : Target.FileChooser;
                    else
                        result = Target.MultipleLabal;
                }
                else
                    result = Target.FileChooser;
            }
            // A missing or non-Target parameter counts as FileChooser.
            return result == (parameter as Target? ?? Target.FileChooser)
                ? Visibility.Visible : Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
