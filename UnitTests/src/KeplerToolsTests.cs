/*
 * Tests the image tool dialogs and the reprojection and projection view models against jobs built
 * on blank 100 by 50 PNG files written to the temp folder. The class setup writes the shared image
 * once. NewJob wraps that image in a fresh job for each test, and Find fetches dialog controls by
 * name. Each dialog is shown without being modal, so its controls exist and can be filled in
 * before its OK button is clicked.
 */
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
    /// job made from a small PNG, driven through its controls, and its OK writes into the job. The
    /// reprojection and projection choices are driven through their models.
    /// </summary>
    [TestClass]
    public class KeplerToolsTests
    {
        /// <summary>
        /// Path of the shared 100 by 50 image, which NewJob reads. It is set once by MakeImage
        /// before any test runs.
        /// </summary>
        private static string s_image;

        [ClassInitialize]
        public static void MakeImage(TestContext context)
        {
            // A fixed file name in the temp folder, so every run overwrites the previous image
            // instead of leaving new ones behind.
            s_image = Path.Combine(Path.GetTempPath(), "kepler_tools_test.png");
            using (Bitmap bmp = new Bitmap(100, 50))
                bmp.Save(s_image, System.Drawing.Imaging.ImageFormat.Png);
            // A new Preferences is created only when Globals.PREFS is still null, so one set
            // earlier in the same test run is kept.
            if (Globals.PREFS == null)
                Globals.PREFS = new Preferences();
        }

        /// <summary>
        /// Each call builds a separate job on the shared image with an empty sink, so tests never
        /// see each other's settings.
        /// </summary>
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
            // Searches nested controls too. Indexing the result throws if no control has the name,
            // and the cast throws if the control is of another type.
            return (T)form.Controls.Find(name, true)[0];
        }

        [TestMethod]
        public void AreaOfInterest_RectangleIsKeptInsideTheImage()
        {
            EncodeSettings settings = NewJob();
            using (AreaOfInterestDlg dlg = new AreaOfInterestDlg(settings))
            {
                // Show rather than ShowDialog, so the test keeps running. PerformClick has no
                // effect on a button that is not visible.
                dlg.Show();
                Find<Button>(dlg, "BtnAddAOI").PerformClick();
                // The box runs from -10 to 500 across a 100-pixel width. The test expects left to
                // be raised to 0 and right cut to 99, the last pixel column, while top 5 and
                // bottom 40 already fit within the 50 rows.
                Find<TextBox>(dlg, "EditLeft").Text = "-10";
                Find<TextBox>(dlg, "EditTop").Text = "5";
                Find<TextBox>(dlg, "EditRight").Text = "500";
                Find<TextBox>(dlg, "EditBottom").Text = "40";
                Find<TextBox>(dlg, "EditEncodeRatio").Text = "20";
                Find<Button>(dlg, "BtnOK").PerformClick();
                Assert.AreEqual(DialogResult.OK, dlg.DialogResult);
            }

            // The `as` cast gives null if the cropping is another kind, and the asserts below then
            // throw.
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
                // 400 is above 255, so the stored threshold shows the clamp.
                Find<TextBox>(dlg, "EditThreshold").Text = "400";
                Find<TextBox>(dlg, "EditPointDensity").Text = "6";
                Find<Button>(dlg, "BtnOK").PerformClick();

                // Read inside the using block, before the dialog is disposed.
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
                // Only tilt is checked, so vignette correction stays off. NonUniform is expected
                // to hold one entry for the single job.
                Find<CheckBox>(dlg, "ChkNUApplyTilt").Checked = true;
                Find<Button>(dlg, "BtnOK").PerformClick();

                MColorBalancingParams cb = dlg.Jobs[0].RasterSource.ColorBalancing;
                Assert.IsTrue(cb.TiltCorrection);
                Assert.IsFalse(cb.VignetteCorrection);
                Assert.AreEqual(1, cb.NonUniform.Length);
                Assert.IsTrue(cb.NonUniform[0].TiltCorrection);
            }
        }

        [TestMethod]
        public void Reprojection_UtmImageToGeographic_ExtentsAreTransformed()
        {
            // 100 x 50 pixels of 30 m in UTM zone 33N, the upper left corner at 500000 E, 5000000 N.
            string image = Path.Combine(Path.GetTempPath(), "kepler_tools_utm.png");
            using (Bitmap bmp = new Bitmap(100, 50))
                bmp.Save(image, System.Drawing.Imaging.ImageFormat.Png);
            // World file: 30 m pixels, with the centre of the first pixel at 500015, 4999985. Half
            // a pixel back from that centre gives the corner at 500000, 5000000.
            File.WriteAllLines(Path.ChangeExtension(image, ".pgw"), new[] { "30", "0", "0", "-30", "500015", "4999985" });
            MEncodeJob job = MEncodeJob.create();
            job.DataSource = MDataSource.create(image, MDataSource.FileFormat.PNG);
            job.DataSink = MEncodeProps.create();
            // EPSG 32633 is WGS 84 / UTM zone 33N.
            job.DataSource.SourceCRS = new CoordinateReferenceSystem(32633);

            var model = new gxcommon_wpf.ReprojectionDialogViewModel(new gxcommon_wpf.MainViewModel(null, null), new List<MEncodeJob> { job });
            model.MultiWarpParams.UseResolution = true;
            model.MultiWarpParams.XResolution = 0.05;
            model.MultiWarpParams.YResolution = 0.05;
            model.SelectedTargetProjection = CoordinateReferenceSystem.WGS84;
            // 3 km by 1.5 km near 45 degrees north is about 0.038 by 0.0135 degrees: less than one
            // pixel of 0.05 degrees (the untransformed box would be 60000 by 30000 pixels).
            Assert.IsFalse(model.CanApply);
            StringAssert.Contains(model.Error, "0 width or height");
            // At 0.001 degrees the output is about 38 by 13 pixels, so it is no longer empty.
            model.MultiWarpParams.XResolution = 0.001;
            model.MultiWarpParams.YResolution = 0.001;
            Assert.IsTrue(model.CanApply, model.Error);

            // Takes the first key of the model's Jobs and reads the extent of its raster source
            // before cropping.
            MRasterSource reprojected = new List<MEncodeJob>(model.Jobs.Keys)[0].RasterSource;
            double left, top, right, bottom;
            reprojected.OutputImagePropsWithoutCropping.GetGeoExtent(false, out left, out top, out right, out bottom);
            // Easting 500000 lies on zone 33's central meridian, 15 degrees east. 3000 m at about
            // 45 degrees north spans about 0.038 degrees of longitude.
            Assert.AreEqual(15.0, left, 0.001);
            Assert.AreEqual(45.1535, top, 0.001);
            Assert.AreEqual(0.038, right - left, 0.001);

            // An error fraction out of range keeps Apply off when another setting is edited after it.
            model.MultiWarpParams.ErrorFraction = 2.0;
            // Any later edit re-validates the settings, and the bad fraction still counts.
            model.MultiWarpParams.XResolution = 0.002;
            Assert.IsFalse(model.CanApply);

            // Jobs in two projections select "Multiple projections" as the source, and the view is told.
            var jobs = new List<MEncodeJob>();
            // One job in UTM and one in geographic coordinates, both on the same image.
            foreach (int epsg in new[] { 32633, 4326 })
            {
                MEncodeJob each = MEncodeJob.create();
                each.DataSource = MDataSource.create(image, MDataSource.FileFormat.PNG);
                each.DataSink = MEncodeProps.create();
                each.DataSource.SourceCRS = new CoordinateReferenceSystem(epsg);
                jobs.Add(each);
            }
            var both = new gxcommon_wpf.ReprojectionDialogViewModel(new gxcommon_wpf.MainViewModel(null, null), jobs);
            var changed = new List<string>();
            both.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
            // The handler is attached only after construction, so the notification has to reach it
            // after the constructor returns.
            Assert.AreSame(both.AvailableSourceProjections[0], both.SelectedSourceProjection);
            CollectionAssert.Contains(changed, "SelectedSourceProjection");
        }

        [TestMethod]
        public void Projection_TypedEpsgCode_HasItsDefinition()
        {
            var model = new gxcommon_wpf.ProjectionViewModel(new gxcommon_wpf.SavedProjections(), null);
            // A bare EPSG number is typed instead of picked from a list, and it must resolve to a
            // full definition.
            model.SelectedProjection = "32633";
            StringAssert.Contains(model.ValidatedCrs.WKT, "UTM zone 33N");
        }
    }
}
