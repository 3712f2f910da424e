/*
 * Builds the label for a compression-ratio setting that may span several selected jobs. It reads
 * the agreement flags on MultiCompressionRatioParams and names the method only when all jobs share
 * it, adding the target size for the target-file-size method. The conversion is for display only.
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
    public class MultiCompressionRatioParamsLabelConverter : IValueConverter
    {
        public object Convert(object valueX, Type targetType,
            object parameter, CultureInfo culture)
        {
            // Unlisted methods and null input give empty text.
            String result = "";
            MultiCompressionRatioParams mcrps = valueX as MultiCompressionRatioParams;
            if (mcrps != null)
            {
                // A disagreement on the method wins over everything else, so in that case the
                // method and size values are never read.
                if (mcrps.MultiMethod.State != MultiState.Identical)
                    result = "Multiple";
                else
                {
                    switch (mcrps.Method)
                    {
                        case MCompressionRatioParams.MethodType.MTargetFilesize:
                            // For example, an identical target size gives this prefix followed by
                            // the text that FileSizeToString returns for the size cast to long,
                            // with 1 as its second argument.
                            result = "Target file size: ";
                            // Shows "Multiple" in place of a size when jobs share the target-size
                            // method but differ in the target size.
                            if (mcrps.MultiTargetFilesize.State == MultiState.Identical)
                                result += Kepler.Strings.FileSizeToString((long)mcrps.TargetFilesize, 1);
                            else
                                result += "Multiple";
                            break;
                        case MCompressionRatioParams.MethodType.MLossy:
                            result = "Per-band";
                            break;
                        case MCompressionRatioParams.MethodType.MLossless:
                            result = "Quantization";
                            break;
                    }
                }
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            // Returning null instead of throwing means a two-way binding would hand null to the
            // source property.
            return null;
        }
    }
}
