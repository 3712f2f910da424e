using System.IO;
using System.Xml.Serialization;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TelveLix.LidarAppSupport;
using TelveLix.LidarSDK;

namespace UnitTests
{
    /// <summary>
    /// The LiDAR advanced options model: defaults, block size rule, text field settings and
    /// their persistence.
    /// </summary>
    [TestClass]
    public class LidarAppSupportTests
    {
        [TestMethod]
        public void NewModelHasEncodingAndXyzTextDefaults()
        {
            var model = new AdvancedOptionsDataModel();

            Assert.AreEqual(4096u, model.BlockSize);
            Assert.IsTrue(model.RemoveCustomVLRs && model.SplitGPSTime && model.PromptOnTextImport);
            Assert.AreEqual(3u, model.FieldMapping.getNumChannels());
            Assert.IsTrue(model.HasPointFields);
            Assert.IsFalse(model.HasDuplicateFields);
            Assert.AreEqual(0.001, model.ScaleZ);
        }

        [TestMethod]
        public void BlockSizeMustLieWithinInclusiveBounds()
        {
            Assert.IsNotNull(AdvancedOptionsDataModel.ValidateBlockSize(2047));
            Assert.IsNull(AdvancedOptionsDataModel.ValidateBlockSize(2048));
            Assert.IsNull(AdvancedOptionsDataModel.ValidateBlockSize(16384));
            Assert.IsNotNull(AdvancedOptionsDataModel.ValidateBlockSize(16385));

            var model = new AdvancedOptionsDataModel { BlockSize = 100 };
            Assert.IsNotNull(model["BlockSize"]);
            Assert.IsNull(model["NumHeaderLines"]);
        }

        [TestMethod]
        public void FieldMappingFindsDuplicatesButIgnoresSkippedColumns()
        {
            var model = new AdvancedOptionsDataModel();
            model.FieldMapping = Layout("X", "Y", "Z", "@Skip", "@Skip");
            Assert.IsFalse(model.HasDuplicateFields);

            model.FieldMapping = Layout("X", "Y", "Intensity", "Intensity");
            Assert.IsTrue(model.HasDuplicateFields);
            Assert.IsFalse(model.HasPointFields);
        }

        [TestMethod]
        public void ScaleChangesOnlyTheQuantizationOfItsChannel()
        {
            var model = new AdvancedOptionsDataModel();
            model.ScaleX = 0.01;

            var x = model.FieldMapping.getChannel("X");
            Assert.AreEqual(0.01, x.getQuantization());
            Assert.AreEqual(DataType.FLOAT64, x.getDataType());
            Assert.AreEqual(32u, x.getBits());
            Assert.AreEqual(0.001, model.ScaleY);
        }

        [TestMethod]
        public void SavedPreferencesKeepTextSettingsButNotTheMakeDefaultFlag()
        {
            var prefs = new SettingsModel();
            prefs.AdvancedOptions.FieldMapping = Layout("@Skip", "X", "Y", "Z");
            prefs.AdvancedOptions.NumHeaderLines = 2;
            prefs.AdvancedOptions.MakeTextParsingSettingsDefault = true;

            var serializer = new XmlSerializer(typeof(SettingsModel));
            var text = new StringWriter();
            serializer.Serialize(text, prefs);
            var loaded = (SettingsModel)serializer.Deserialize(new StringReader(text.ToString()));

            Assert.AreEqual(prefs.AdvancedOptions.FieldMapping, loaded.AdvancedOptions.FieldMapping);
            Assert.AreEqual(2u, loaded.AdvancedOptions.NumHeaderLines);
            Assert.IsFalse(loaded.AdvancedOptions.MakeTextParsingSettingsDefault);
        }

        private static PointInfo Layout(params string[] names)
        {
            var info = new PointInfo();
            info.init((uint)names.Length);
            for (uint i = 0; i < names.Length; i++)
                info.getChannel(i).init(names[i], DataType.FLOAT64, 32, 0.001);
            return info;
        }
    }
}
