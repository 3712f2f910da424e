using System.Linq;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using gxcommon_wpf;

namespace UnitTests
{
    /// <summary>
    /// The WPF common part (gxcommon_wpf) where it loads without WPF: the licence dialog's model and the
    /// output format matrix.
    /// </summary>
    [TestClass]
    public class GxCommonTests
    {
        /// <summary>
        /// Licensing job: the model asks the licence stand-in, which refuses, so nothing entered
        /// validates as a licence; server names are still checked for form.
        /// </summary>
        [TestMethod]
        public void LicenseModelValidatesAgainstRefusingLicenceServer()
        {
            var model = new LicenseModel();
            Assert.IsFalse(model.IsRunningLicenseValid);

            model.LicenseCode = "ABCD-EFGH-IJKL";
            Assert.AreEqual("License Code is not valid.", model["LicenseCode"]);
            Assert.IsFalse(model.IsNewLicenseValid);

            model.LicenseServer = "127.0.0.1";
            Assert.IsNull(model["LicenseServer"]);
            model.LicenseServer = "not a server!";
            Assert.AreEqual("Not a valid server name.", model["LicenseServer"]);

            model.Cartridge = "CART-0001";
            Assert.IsNotNull(model["Cartridge"]);
            Assert.IsFalse(model.CartridgeValid);
        }

        /// <summary>
        /// The rules the format lists rest on: one row per format (callers build dictionaries
        /// from it), each format takes raster or lidar input but not both, and 16-bit CMYK only
        /// where CMYK is supported.
        /// </summary>
        [TestMethod]
        public void OutputFormatMatrixRules()
        {
            var matrix = OutputFormatConstraints.OutputFormatMatrix;
            Assert.AreEqual(matrix.Count, matrix.Select(p => p.OutputFormat).Distinct().Count());
            Assert.IsTrue(matrix.All(p => p.SupportsLidarInputs != p.SupportsRasterInputs));
            Assert.IsTrue(matrix.All(p => !p.Supports16BitCMYK || p.SupportsCMYK));
        }
    }
}
