/*
 * Shows the predicted output file size for one encode job as text built by a shared formatter, or
 * an empty string when the bound values or the job do not allow a prediction.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace gxcommon_wpf
{
    /// <summary>
    /// Converts a JobCollection Object to a file size display string.
    /// </summary>
    public class JobCollectionToFileSizeConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter,
            CultureInfo culture)
        {

            // All of values[1] to values[4] must be set, the collection must hold exactly one job
            // with encode settings and a non-zero encode properties pointer, and that job must be
            // neither a MrSID composite nor multi-crop output; any failure yields empty text.
            if (values[0] == DependencyProperty.UnsetValue 
             || !(values[0] is GeoEngineCLR.JobCollection) 
             || values[1] == DependencyProperty.UnsetValue
             || values[2] == DependencyProperty.UnsetValue
             || values[3] == DependencyProperty.UnsetValue
             || values[4] == DependencyProperty.UnsetValue
             || ((GeoEngineCLR.JobCollection)values[0]).Count != 1
             || ((GeoEngineCLR.JobCollection)values[0])[0].EncodeSettings == null
             || ((GeoEngineCLR.JobCollection)values[0])[0].getIntPtrEncodeProps() == System.IntPtr.Zero
             || ((GeoEngineCLR.JobCollection)values[0])[0].IsMrSIDComposite
             || ((GeoEngineCLR.JobCollection)values[0])[0].EncodeSettings.IsMultiCropOutput
               )
                return "";



            GeoEngineCLR.MEncodeJob encodeJob = ((GeoEngineCLR.JobCollection)values[0])[0];
            UInt64? fileSize = encodeJob.EncodeSettings.GetOutputFilesize(encodeJob);

            // A null size from the settings also gives empty text.
            if (fileSize == null)
                return "";


            // The unsigned size is cast to long to suit the formatter.
            return Kepler.Strings.FileSizeToString((long)fileSize.Value, 1);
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
