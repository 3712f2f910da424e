using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using TelveLix.LidarSDK;

namespace TelveLix.LidarAppSupport
{
    /// <summary>
    /// One column of the text file and the field it is read as.
    /// </summary>
    public class TextColumn
    {
        public int Index { get; set; }
        public string Sample { get; set; }
        public string FieldName { get; set; }
    }

    /// <summary>
    /// Interaction logic for AdvancedTextParsingControl.xaml: how the columns of a text point file
    /// are read. The DataContext is the ILidarTextMultiState being edited; header lines, scales and
    /// full initialization are bound to it, and the column mapping is written to it by
    /// OnOkUpdateTXTProperties.
    /// </summary>
    public partial class AdvancedTextParsingControl : UserControl
    {
        const int PreviewLineCount = 20;
        const string SkipField = "@Skip";

        SettingsModel _preferences;
        string[] _previewLines = new string[0];

        public AdvancedTextParsingControl()
        {
            Fields = new ObservableCollection<TXTField>
            {
                new TXTField("X", DataType.FLOAT64, 32, true),
                new TXTField("Y", DataType.FLOAT64, 32, true),
                new TXTField("Z", DataType.FLOAT64, 32, true),
                new TXTField("Intensity", DataType.UINT16, 16, true),
                new TXTField("ReturnNum", DataType.UINT8, 8, true),
                new TXTField("NumReturns", DataType.UINT8, 8, true),
                new TXTField("ScanDir", DataType.UINT8, 8, true),
                new TXTField("EdgeFlightLine", DataType.UINT8, 8, true),
                new TXTField("ClassId", DataType.UINT8, 8, true),
                new TXTField("ScanAngle", DataType.SINT8, 8, true),
                new TXTField("UserData", DataType.UINT8, 8, true),
                new TXTField("SourceId", DataType.UINT16, 16, true),
                new TXTField("GPSTime", DataType.FLOAT64, 64, true),
                new TXTField("Red", DataType.UINT16, 16, true),
                new TXTField("Green", DataType.UINT16, 16, true),
                new TXTField("Blue", DataType.UINT16, 16, true),
                new TXTField(SkipField, DataType.UINT8, 0, true)
            };
            Columns = new ObservableCollection<TextColumn>();
            InitializeComponent();
            listColumns.ItemsSource = Columns;
        }

        public ShowMessageDelegate ShowMessage { get; set; }

        /// <summary>The fields a column can be read as: the fixed ones and the custom ones.</summary>
        public ObservableCollection<TXTField> Fields { get; private set; }

        public ObservableCollection<TextColumn> Columns { get; private set; }

        ILidarTextMultiState Settings
        {
            get { return DataContext as ILidarTextMultiState; }
        }

        /// <summary>
        /// The preferences receive the text settings on OK when "Make these settings the default"
        /// is checked.
        /// </summary>
        public void Init(SettingsModel preferences)
        {
            _preferences = preferences;
        }

        /// <summary>Reads the first lines of the preview file. Throws when it cannot be read.</summary>
        public void ReloadPreviewFile()
        {
            var path = Settings == null ? null : Settings.PreviewFile;
            _previewLines = string.IsNullOrEmpty(path)
                ? new string[0]
                : File.ReadLines(path).Take(PreviewLineCount).ToArray();
            textPreview.Text = string.Join(Environment.NewLine, _previewLines);
        }

        /// <summary>
        /// One row per column: the current mapping's channels, plus skipped columns for any more
        /// values the first data line holds. Channel names that are no known field become custom
        /// fields.
        /// </summary>
        public void PopulateListView()
        {
            var mapping = Settings.FieldMapping;
            var dataLine = _previewLines.Skip((int)Settings.NumHeaderLines).FirstOrDefault() ?? "";
            var samples = dataLine.Split(new[] { ' ', '\t', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            Columns.Clear();
            int count = Math.Max((int)mapping.getNumChannels(), samples.Length);
            for (int i = 0; i < count; i++)
            {
                var name = SkipField;
                if (i < mapping.getNumChannels())
                {
                    var channel = mapping.getChannel((uint)i);
                    name = channel.getName() ?? SkipField;
                    if (!name.StartsWith("@") && !Fields.Any(f => f.Name == name))
                        Fields.Add(new TXTField(name, channel.getDataType(), (int)channel.getBits(), false));
                }
                Columns.Add(new TextColumn { Index = i + 1, Sample = i < samples.Length ? samples[i] : "", FieldName = name });
            }
        }

        /// <summary>
        /// Builds the mapping from the rows and writes it to the DataContext. A column whose field
        /// is unchanged keeps its channel; a changed one takes the field's type and bit width, and
        /// the scale the same-named channel had (or the default layout's). Returns false, after a
        /// message, when the mapping lacks X, Y or Z, maps one field twice or cannot be applied.
        /// </summary>
        public bool OnOkUpdateTXTProperties()
        {
            var settings = Settings;
            var current = settings.FieldMapping;
            var defaults = Utils.XmlDeSerialize<PointInfo>(AdvancedOptionsDataModel.DefaultPointInfo);
            var mapping = new PointInfo();
            mapping.init((uint)Columns.Count);
            for (int i = 0; i < Columns.Count; i++)
            {
                var name = Columns[i].FieldName;
                var channel = mapping.getChannel((uint)i);
                if (i < current.getNumChannels() && current.getChannel((uint)i).getName() == name)
                {
                    channel.init(current.getChannel((uint)i));
                    continue;
                }
                var field = Fields.FirstOrDefault(f => f.Name == name);
                if (field == null)
                {
                    ShowMessage(String.Format("Column {0} is mapped to a field that no longer exists.", i + 1), "Column mapping");
                    return false;
                }
                var sameName = current.getChannel(name) ?? defaults.getChannel(name);
                channel.init(name, field.Datatype, field.BitWidth, sameName == null ? 0 : sameName.getQuantization());
            }
            if (!mapping.hasValidXYZ())
            {
                ShowMessage("Columns must be mapped to the X, Y and Z fields.", "Column mapping");
                return false;
            }
            var names = Columns.Select(c => c.FieldName).Where(n => n != SkipField).ToList();
            if (names.Count != names.Distinct().Count())
            {
                ShowMessage("Each field can be mapped to one column only.", "Column mapping");
                return false;
            }
            try
            {
                settings.FieldMapping = mapping;
            }
            catch (Exception ex)
            {
                ShowMessage(ex.Message, "Unable to update column mapping");
                return false;
            }
            var model = settings as AdvancedOptionsDataModel;
            if (_preferences != null && model != null && model.MakeTextParsingSettingsDefault)
            {
                _preferences.AdvancedOptions.FieldMapping = model.FieldMapping;
                _preferences.AdvancedOptions.NumHeaderLines = model.NumHeaderLines;
                _preferences.AdvancedOptions.ForceFullInitialization = model.ForceFullInitialization;
            }
            return true;
        }

        void EditCustomFields(object sender, RoutedEventArgs e)
        {
            var dlg = new AddCustomFieldDlg();
            dlg.Owner = Window.GetWindow(this);
            dlg.Init(Fields);
            dlg.ShowDialog();
        }
    }
}
