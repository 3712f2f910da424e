using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GeoEngineCLR;
using Kepler;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace UnitTests
{
    /// <summary>
    /// The image tools (area of interest, despeckling, colour balance): each dialog is shown over a
    /// job made from a small PNG, driven through its controls, and its OK writes into the job.
    /// </summary>
    [TestClass]
    public class KeplerToolsTests
    {
        private static string s_image;

        [ClassInitialize]
        public static void MakeImage(TestContext context)
        {
            s_image = Path.Combine(Path.GetTempPath(), "kepler_tools_test.png");
            using (Bitmap bmp = new Bitmap(100, 50))
                bmp.Save(s_image, System.Drawing.Imaging.ImageFormat.Png);
            if (Globals.PREFS == null)
                Globals.PREFS = new Preferences();
        }

        private static EncodeSettings NewJob()
        {
            MEncodeJob job = MEncodeJob.create();
            job.DataSource = MDataSource.create(s_image, MDataSource.FileFormat.PNG);
            job.DataSink = MEncodeProps.create();
            EncodeSettings settings = new EncodeSettings();
            settings.EncodeJob = job;
            return settings;
        }

        private static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        [TestMethod]
        public void AreaOfInterest_RectangleIsKeptInsideTheImage()
        {
            EncodeSettings settings = NewJob();
            using (AreaOfInterestDlg dlg = new AreaOfInterestDlg(settings))
            {
                dlg.Show();
                Find<Button>(dlg, "BtnAddAOI").PerformClick();
                Find<TextBox>(dlg, "EditLeft").Text = "-10";
                Find<TextBox>(dlg, "EditTop").Text = "5";
                Find<TextBox>(dlg, "EditRight").Text = "500";
                Find<TextBox>(dlg, "EditBottom").Text = "40";
                Find<TextBox>(dlg, "EditEncodeRatio").Text = "20";
                Find<Button>(dlg, "BtnOK").PerformClick();
                Assert.AreEqual(DialogResult.OK, dlg.DialogResult);
            }

            MRectangleCroppingParams rect = ((MEncodeProps)settings.EncodeJob.DataSink).AOI.Cropping as MRectangleCroppingParams;
            Assert.AreEqual(0.0, rect.Left);
            Assert.AreEqual(5.0, rect.Top);
            Assert.AreEqual(99.0, rect.Right);
            Assert.AreEqual(40.0, rect.Bottom);
        }

        [TestMethod]
        public void Despeckle_SettingsAreWrittenToTheDialogsJobs()
        {
            EncodeSettings settings = NewJob();
            using (DespeckleOptionsDlg dlg = new DespeckleOptionsDlg(new List<MEncodeJob> { settings.EncodeJob }))
            {
                dlg.Show();
                Find<CheckBox>(dlg, "ChkDespeckling").Checked = true;
                Find<TextBox>(dlg, "EditThreshold").Text = "400";
                Find<TextBox>(dlg, "EditPointDensity").Text = "6";
                Find<Button>(dlg, "BtnOK").PerformClick();

                MDespecklingParams despeckle = ((MEncodeProps)dlg.Jobs[0].DataSink).Despeckling;
                Assert.AreNotEqual(MDespecklingParams.DespecklingFormat.NONE, despeckle.Format);
                Assert.AreEqual(255.0, despeckle.Threshold);   // held to the 8-bit range
                Assert.AreEqual(6, despeckle.PointDensity);
            }
            // The dialog works on copies: the job it was given is unchanged until the caller takes them.
            Assert.AreEqual(MDespecklingParams.DespecklingFormat.NONE, ((MEncodeProps)settings.EncodeJob.DataSink).Despeckling.Format);
        }

        [TestMethod]
        public void ColorBalance_NonUniformCorrectionIsMadeForTheJob()
        {
            EncodeSettings settings = NewJob();
            using (ColorBalanceDlg dlg = new ColorBalanceDlg(new List<MEncodeJob> { settings.EncodeJob }))
            {
                dlg.Show();
                Find<CheckBox>(dlg, "ChkNUApplyTilt").Checked = true;
                Find<Button>(dlg, "BtnOK").PerformClick();

                MColorBalancingParams cb = dlg.Jobs[0].RasterSource.ColorBalancing;
                Assert.IsTrue(cb.TiltCorrection);
                Assert.IsFalse(cb.VignetteCorrection);
                Assert.AreEqual(1, cb.NonUniform.Length);
                Assert.IsTrue(cb.NonUniform[0].TiltCorrection);
            }
        }
    }
}
