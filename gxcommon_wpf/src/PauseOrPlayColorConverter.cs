/*
 * Maps a job's RunningJobState.StatusType to a brush for a one-way binding: stopping or canceled
 * show dark red, running dark orange, completed lime green, and any other value steel blue.
 */
using GeoEngineCLR;
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

public class PauseOrPlayColorConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        string color = "SteelBlue";

        // The nullable cast yields null for a non-status value, which falls to the default case.
        switch (value as RunningJobState.StatusType?)
        {
            case RunningJobState.StatusType.Stopping:
            case RunningJobState.StatusType.Canceled:
                color = "DarkRed";
                break;
            case RunningJobState.StatusType.Running:
                color = "DarkOrange";
                break;
            case RunningJobState.StatusType.Completed:
                color = "LimeGreen";
                break;
            default:
                color = "SteelBlue";
                break;
        }

        // A new brush is parsed from the color name on each call.
        BrushConverter converter = new BrushConverter();
        return converter.ConvertFrom(color);
    }

    // No need to implement converting back on a one-way binding 
    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        // Returning DoNothing leaves the source untouched if a binding ever writes back.
        return Binding.DoNothing;
    }
}
