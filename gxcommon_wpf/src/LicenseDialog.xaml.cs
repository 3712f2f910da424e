using System.ComponentModel;
using System.Windows;

namespace gxcommon_wpf
{
    /// <summary>
    /// The licence manager: serial number, licence server or code, and data cartridge, validated
    /// by the licence model. Editing any of them marks the licence information as updated, so
    /// the caller applies it after OK.
    /// </summary>
    public partial class LicenseDialog : Window
    {
        private LicenseModel _licenseModel;

        public LicenseDialog()
        {
            InitializeComponent();
        }

        public void Init(LicenseModel licenseModel, IGxMainForm mainForm)
        {
            _licenseModel = licenseModel;
            DataContext = licenseModel;
            licenseModel.CheckPopulateECMServer();
            licenseModel.PropertyChanged += LicenseModel_PropertyChanged;
        }

        private void LicenseModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(LicenseModel.SerialNumber):
                case nameof(LicenseModel.LicenseServer):
                case nameof(LicenseModel.LicenseCode):
                case nameof(LicenseModel.Cartridge):
                case nameof(LicenseModel.CartridgeServer):
                    if (!_licenseModel.IsLicenseInfoUpdated)
                    {
                        _licenseModel.IsLicenseInfoUpdated = true;
                    }
                    break;
            }
        }

        private void RequestLicense_Click(object sender, RoutedEventArgs e)
        {
            _licenseModel.RequestLicense(sender, e);
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
