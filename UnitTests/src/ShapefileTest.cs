/*
 * Loads every .shp file under the Seattle_GAT folder through the cropping dialog's view model and
 * checks field and feature counts for one known file. The constructor builds a raster encode job
 * and the view model, so each test starts with a ready view model.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using gxcommon_wpf;
using GeoEngineCLR;
using TelveLix.LidarAppSupport;
using TelveLix.LidarSDK;

namespace UnitTests
{
	/// <summary>
	/// Performs basic validations against the LizOGR layer
	/// </summary>
	[TestClass]
	public class ShapefileTest
	{
		private CroppingDialogViewModel _cropViewModel;
		private string _testImages = @"\\images.example\testimages\";

		public ShapefileTest()
		{
			string libEnv = Environment.GetEnvironmentVariable("LT_IMAGE_LIBRARY");
			// An unset or empty LT_IMAGE_LIBRARY keeps the default root.
			if (!string.IsNullOrEmpty(libEnv))
			{ 
				_testImages = libEnv;
			} 

			MEncodeJob job = MEncodeJob.create();
			job.DataSource = MSingleRasterSource.create(_testImages + @"bluemarble\bm2002\bm_world.sid", MDataSource.FileFormat.MRSID);
			job.RasterSource.SetupInputImageProps(null);
			_cropViewModel = new CroppingDialogViewModel(job);
		}

		public TestContext TestContext { get; set; }

		[TestMethod]
		[TestCategory("WPF")]
		public async Task TestShapefile()
		{
			string[] shapefiles = Directory.GetFiles((_testImages + @"Shapefiles\Seattle_GAT"), @"*.shp", SearchOption.AllDirectories);
			// An empty folder fails the test rather than passing with nothing checked.
			Assert.IsTrue(shapefiles.Length > 0);
			foreach (string shapefile in shapefiles)
			{
				string name = Path.GetFileName(shapefile);
				if (name == null || name.StartsWith("."))
				{
					// Don't test these.
					continue;
				}
				try
				{
					var shapeData = await _cropViewModel.SetupShapeDataAsync(shapefile, true, null);
					// An unreadable file is only logged, so it does not fail the test.
					if (shapeData.Fields == null || shapeData.Features == null)
					{
						TestContext.WriteLine(string.Format("{0}\t ------ FAILED TO READ ------", shapefile));
						continue;
					}

					// Only poly1.shp has exact counts checked: 7 fields and 8 features.
					if (name.Equals(@"poly1.shp"))
					{
						Assert.AreEqual(7, shapeData.Fields.Count);
						Assert.AreEqual(8, shapeData.Features.Count);
					}
				}
				catch (Exception e)
				{
					// Any exception is logged with its stack trace, then fails the test.
					TestContext.WriteLine(string.Format("{0} caused a Crash", shapefile));
					TestContext.WriteLine(e.StackTrace);
					Assert.Fail();
				}
			}
		}
	}
}
