using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using GeoEngineCLR;
using gxcommon_wpf.Annotations;
using Kepler;
using TelveLix.LidarAppSupport;

namespace gxcommon_wpf
{
    /// <summary>
    /// The job options page's model: the selected jobs (Options) edited together.
    /// </summary>
    public class JobOptionsViewModel : INotifyPropertyChanged
    {
        private readonly MainViewModel _mainViewModel;
        private JobCollection _options;

        public JobOptionsViewModel(MainViewModel mainViewModel)
        {
            _mainViewModel = mainViewModel;
        }

        public IGxMainForm MainForm => _mainViewModel.MainForm;

        public JobCollection Options
        {
            get => _options;
            set
            {
                _options = value;
                Notify();
                Notify(nameof(IsLidar));
                Notify(nameof(OutputFormats));
            }
        }

        /// <summary>True when every selected job is a lidar job.</summary>
        public bool IsLidar => Options != null && Options.Count > 0 && Options.All(j => j.IsLidarJob);

        /// <summary>
        /// The formats the selected jobs can be written to: those taking their kind of input and
        /// their signed, floating-point and CMYK data.
        /// </summary>
        public IDictionary<OutputFormatENUM, string> OutputFormats
        {
            get
            {
                if (Options == null)
                    return null;

                IEnumerable<OutputFormatConstraints> formats = OutputFormatConstraints.OutputFormatMatrix;
                formats = IsLidar ? formats.Where(p => p.SupportsLidarInputs) : formats.Where(p => p.SupportsRasterInputs);
                if (Options.HasSignedJobs)
                    formats = formats.Where(p => p.SupportsSignedData);
                if (Options.HasFloatingPointJobs)
                    formats = formats.Where(p => p.SupportsFloatingPointData);
                if (Options.HasCMYKJobs)
                    formats = formats.Where(p => p.SupportsCMYK);
                if (Options.HasCMYK16BitJobs)
                    formats = formats.Where(p => p.Supports16BitCMYK);
                return formats.ToDictionary(p => p.OutputFormat, p => p.OutputFormat.GetAttributeDescription());
            }
        }

        /// <summary>
        /// Called when the output format selection changes. A format that cannot keep the
        /// composite mosaics among the jobs is applied only after the user agrees to drop them;
        /// otherwise the selection goes back to the jobs' format.
        /// </summary>
        public void VerifyManipulationsDroppedAndPropagate(MultiBindingExpression expression)
        {
            if (expression == null || Options == null)
                return;
            if (!((expression.Target as Selector)?.SelectedValue is OutputFormatENUM format))
                return;
            if (Options.MultiOutputFormat == MultiState.Identical && Options.OutputFormat == format)
                return;

            var constraints = OutputFormatConstraints.OutputFormatMatrix.FirstOrDefault(p => p.OutputFormat == format);
            if (constraints != null && !constraints.SupportsCompositeMosaic && Options.HasCompositeMosaicJobs &&
                MessageBox.Show("The selected output format does not support composite mosaics; the composite setting of the selected mosaics will be dropped. Continue?",
                    Strings.GetString("MSGBOX_TITLE"), MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
            {
                expression.UpdateTarget();
                return;
            }
            expression.UpdateSource();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void Notify([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
