using System.Windows.Controls;
using TelveLix.LidarAppSupport;

namespace gxcommon_wpf
{
    /// <summary>
    /// The LiDAR page of the preferences; it edits the given settings in place.
    /// </summary>
    public partial class LidarPreferencesControl : UserControl
    {
        public LidarPreferencesControl()
        {
            InitializeComponent();
        }

        public void Init(SettingsModel preferences)
        {
            DataContext = preferences;
        }
    }
}
