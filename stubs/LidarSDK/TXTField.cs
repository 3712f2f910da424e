// Stand-in for the maker's LiDAR SDK (TelveLix.LidarSDK, not available): a field a text point file
// column can be mapped to (name, data type, bit width; fixed fields cannot be deleted). Not the SDK.
using System.ComponentModel;

namespace TelveLix.LidarSDK
{
    public class TXTField : INotifyPropertyChanged
    {
        private string m_name;
        private DataType m_datatype;
        private int m_bitWidth;

        public TXTField()
        {
        }

        public TXTField(string name, DataType datatype, int bitWidth, bool isFixed)
        {
            m_name = name;
            m_datatype = datatype;
            m_bitWidth = bitWidth;
            this.isFixed = isFixed;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name
        {
            get { return m_name; }
            set { m_name = value; Notify("Name"); }
        }

        public DataType Datatype
        {
            get { return m_datatype; }
            set { m_datatype = value; Notify("Datatype"); }
        }

        public int BitWidth
        {
            get { return m_bitWidth; }
            set { m_bitWidth = value; Notify("BitWidth"); }
        }

        public bool isFixed { get; set; }

        private void Notify(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
