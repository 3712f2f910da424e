using System;
using System.Linq;
using System.Windows;
using TelveLix.LidarSDK;

namespace TelveLix.LidarAppSupport
{
    /// <summary>
    /// Interaction logic for DataTypeDialog.xaml: picks the data type and bit width of a custom
    /// field. DataType and BitWidth are read before ShowDialog and hold the choice after OK.
    /// </summary>
    public partial class DataTypeDialog : Window
    {
        public DataTypeDialog()
        {
            InitializeComponent();
            comboDataType.ItemsSource = Enum.GetValues(typeof(DataType)).Cast<DataType>()
                .Where(d => d != DataType.TC_Indeterminate).ToList();
            Loaded += (s, e) =>
            {
                comboDataType.SelectedItem = DataType;
                textBitWidth.Text = BitWidth.ToString();
            };
        }

        public DataType DataType { get; set; }
        public int BitWidth { get; set; }

        private void onOK(object sender, RoutedEventArgs e)
        {
            int bits;
            if (comboDataType.SelectedItem == null || !int.TryParse(textBitWidth.Text, out bits))
            {
                MessageBox.Show(this, "Please choose a data type and enter a whole number of bits.", Title);
                return;
            }
            DataType = (DataType)comboDataType.SelectedItem;
            BitWidth = bits;
            DialogResult = true;
        }
    }
}
