/*
 * Converts crop-rectangle values between geographic units and pixels for WPF bindings, only while
 * the view model's ShowCropRectInPixels flag is set; otherwise values pass through unchanged.
 * ConvertBack inverts Convert.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace gxcommon_wpf
{
  [ValueConversion(typeof(double), typeof(double))]
  public class GeoToPixelConverter : IValueConverter
  {
    public double ScaleFactor { get; set; } = 1;
    private readonly CroppingDialogViewModel _model;

    public GeoToPixelConverter(CroppingDialogViewModel model)
    {
      _model = model;
    }

    public double Offset { get; set; }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (!_model.ShowCropRectInPixels)
      {
        return value;
      }

      if (value is double number)
      {
        // With Offset 100 and ScaleFactor 2, a value of 110 becomes 5. A ScaleFactor of 0 yields
        // infinity or NaN instead of throwing.
        return (number - Offset) / ScaleFactor;
      }

      return Binding.DoNothing;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      double number;

      switch (value)
      {
        case null:
          return Binding.DoNothing;
        case double d:
          number = d;
          break;
        case string s:
          // Text is parsed with the binding's culture; unparsable text throws FormatException.
          number = double.Parse(s, culture);
          break;
        default:
          return Binding.DoNothing;
      }

      // Inverse of Convert: 5 * 2 + 100 gives back 110.
      return _model.ShowCropRectInPixels ? number * ScaleFactor + Offset : number;
    }
  }
}
