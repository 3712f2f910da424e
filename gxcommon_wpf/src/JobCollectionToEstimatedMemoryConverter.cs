/*
 * Shows the estimated encode memory for one job as text such as "12.5 MB", or an empty string when
 * there is not exactly one suitable job or no estimate.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace gxcommon_wpf
{
    public class JobCollectionToEstimatedMemoryConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter,
            CultureInfo culture)
        {

            // values[1] is only checked for being set; an unset value, a count other than one, a
            // job without encode settings, a MrSID composite or multi-crop output all give empty
            // text.
            if (values[0] == DependencyProperty.UnsetValue
             || !(values[0] is GeoEngineCLR.JobCollection)
             || values[1] == DependencyProperty.UnsetValue
             || ((GeoEngineCLR.JobCollection)values[0]).Count != 1
             || ((GeoEngineCLR.JobCollection)values[0])[0].EncodeSettings == null
             || ((GeoEngineCLR.JobCollection)values[0])[0].IsMrSIDComposite
             || ((GeoEngineCLR.JobCollection)values[0])[0].EncodeSettings.IsMultiCropOutput
               )
                return "";

            GeoEngineCLR.MEncodeJob encodeJob = ((GeoEngineCLR.JobCollection)values[0])[0];
            UInt64? requiredMemory = encodeJob.EncodeSettings.GetEncodeMemoryUsage(encodeJob);
            if (requiredMemory == null)
                return "";
            // Bytes are divided by 1024 squared and shown with at most one decimal, e.g. 13107200
            // bytes gives "12.5 MB".
            return string.Format("{0:0.#} MB", requiredMemory / (1024.0 * 1024.0));
        }

        public object[] ConvertBack(object value,
                                    Type[] targetTypes,
                                    object parameter,
                                    CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
