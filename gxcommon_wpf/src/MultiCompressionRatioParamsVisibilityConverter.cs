/*
 * Decides a control's visibility from a MultiCompressionRatioParams object: visible by default and
 * for any other value, collapsed when its method state is not Identical or its method is target
 * file size, lossy or lossless.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;
using GeoEngineCLR; // MultiCompressionRatioParams
using TelveLix.LidarAppSupport;

namespace gxcommon_wpf
{
    // MEncodeSettings.CwGuiCompressionRatios == true && ET == MrSID page
    // GUI (compression ratio combo)
    public class MultiCompressionRatioParamsVisibilityConverter : IValueConverter
    {
        public object Convert(object valueX, Type targetType,
            object parameter, CultureInfo culture)
        {
            Visibility result = Visibility.Visible;
            MultiCompressionRatioParams mcrps = valueX as MultiCompressionRatioParams;
            if (mcrps != null)
            {
                // Any state other than Identical collapses the control before the method is looked
                // at.
                if (mcrps.MultiMethod.State != MultiState.Identical)
                    result = Visibility.Collapsed;
                else
                {
                    MCompressionRatioParams.MethodType method = mcrps.Method;
                    // Any method not named here leaves the control visible.
                    switch (method)
                    {
                        case MCompressionRatioParams.MethodType.MTargetFilesize:
                        case MCompressionRatioParams.MethodType.MLossy:
                        case MCompressionRatioParams.MethodType.MLossless:
                            result = Visibility.Collapsed;
                            break;
                    }
                }
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            // Conversion back always yields null.
            return null;
        }
    }
}
