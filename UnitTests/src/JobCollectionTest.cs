using System.Collections.Generic;
using GeoEngineCLR;
using TelveLix.LidarAppSupport;
using TelveLix.LidarSDK;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace UnitTests
{
	/// <summary>
	/// Tests for JobCollection
	/// </summary>
	[TestClass]
	public class JobCollectionTest
	{
		/// <summary>
		/// Verify the JobCollection code for multi-state aggregation.
		/// </summary>
		public void JobCollectionMultiStateTest()
		{
			// Job multi-state aggregation
			string sourceFileName = @"\\images.example\TestImages\LIDAR\Florida\Srsota000011.txt";
			string sourceLasFileName = @"\\images.example\TestImages\LIDAR\Florida\Srsota000011.las";
			// Each job gets its own PointInfo, so the channel layout seen by the aggregation
			// differs per job: three channels here, four for the second job.
			List<MEncodeJob> jobs = new List<MEncodeJob>(3);
			PointInfo sourcePointInfo = new PointInfo();
			sourcePointInfo.init(3);
			sourcePointInfo.getChannel(0).init("X", DataType.FLOAT64, 32, 0.001);
			sourcePointInfo.getChannel(1).init("Y", DataType.FLOAT64, 32, 0.001);
			sourcePointInfo.getChannel(2).init("Z", DataType.FLOAT64, 32, 0.001);
			// One sink object is shared by the first two jobs, so their block size and VLR flag
			// cannot differ and aggregate to the Identical state.
			MMG4LidarSink defaultSink = MMG4LidarSink.create();
			defaultSink.BlockSize = 4096;
			defaultSink.RemoveCustomVLRs = true;
			jobs.Add(MEncodeJob.create());
			jobs[0].JobName = "test job with txt source (xyz)";
			jobs[0].OutputFileName = "test1.sid";
			jobs[0].DataSource = MSingleLidarSource.create(sourceFileName, sourcePointInfo, 0, true);
			jobs[0].DataSink = defaultSink;
			jobs[0].TemporaryDirectory = ".";

			// A fresh PointInfo is needed here; re-initialising the first one would change the
			// layout already handed to the first job's source.
			sourcePointInfo = new PointInfo();
			sourcePointInfo.init(4);
			sourcePointInfo.getChannel(0).init("GPSTime", DataType.FLOAT64, 32, 0.001);
			sourcePointInfo.getChannel(1).init("X", DataType.FLOAT64, 32, 0.001);
			sourcePointInfo.getChannel(2).init("Y", DataType.FLOAT64, 32, 0.001);
			sourcePointInfo.getChannel(3).init("Z", DataType.FLOAT64, 32, 0.001);
			jobs.Add(MEncodeJob.create());
			jobs[1].JobName = "test job with txt source (4-channel)";
			jobs[1].OutputFileName = "test2.sid";
			jobs[1].DataSource = MSingleLidarSource.create(sourceFileName, sourcePointInfo, 0, true);
			jobs[1].DataSink = defaultSink;
			jobs[1].TemporaryDirectory = ".";

			// The collection is built from the job list as it stands, so the third job added later
			// is not seen until a new collection is constructed below.
			JobCollection entries = new JobCollection(jobs, false, null);

			// All of these should be implicitly Identical
			Assert.IsTrue(((ILidarEncodeMultiState)entries).MultiBlockSize == MultiState.Identical);
			Assert.IsTrue(((ILidarEncodeMultiState)entries).MultiRemoveCustomVLRs == MultiState.Identical);

			Assert.IsTrue(((ILidarTextMultiState)entries).MultiLidarText == MultiState.Identical);              // The "parse as txt" flag

			// These ones across the board are manually configured to default values already
			Assert.IsTrue(((ILidarTextMultiState)entries).MultiFieldMapping == MultiState.Mixed);
			Assert.IsTrue(((ILidarTextMultiState)entries).MultiFieldCount == MultiState.Consistent);
			Assert.IsTrue(((ILidarTextMultiState)entries).MultiForceFullInitialization == MultiState.Identical);
			Assert.IsTrue(((ILidarTextMultiState)entries).MultiNumHeaderLines == MultiState.Identical);
			Assert.IsTrue(((ILidarTextMultiState)entries).MultiPreviewFile == MultiState.Identical);

			// these are not specified in either job so they are ALL Identical too
			Assert.IsTrue(((ILidarTextMultiState)entries).MultiScaleX == MultiState.Identical);               // Not using the source file after all
			Assert.IsTrue(((ILidarTextMultiState)entries).MultiScaleY == MultiState.Identical);
			Assert.IsTrue(((ILidarTextMultiState)entries).MultiScaleZ == MultiState.Identical);

			// Set up all the alt options on jobs and check for multi-state aggregation
			MMG4LidarSink altOptionsSink = MMG4LidarSink.create();
			altOptionsSink.BlockSize = 2048;
			altOptionsSink.RemoveCustomVLRs = false;
			jobs.Add(MEncodeJob.create());
			jobs[2].JobName = "test job with las source (alt options)";
			jobs[2].OutputFileName = "test3.sid";
			// The third source is a LAS file rather than text, which changes the text-parsing
			// aggregates from their earlier states.
			jobs[2].DataSource = MSingleLidarSource.create(sourceLasFileName, MDataSource.FileFormat.LAS);
			jobs[2].DataSink = altOptionsSink;

			// Rebuilt so the aggregation covers all three jobs; the collection constructed earlier
			// still reflects only two.
			entries = new JobCollection(jobs, false, null);

			// All of these should be set to mixed now for source and sink reasons
			Assert.IsTrue(((ILidarEncodeMultiState)entries).MultiBlockSize == MultiState.Mixed);
			Assert.IsTrue(((ILidarEncodeMultiState)entries).MultiRemoveCustomVLRs == MultiState.Mixed);

			Assert.IsTrue(((ILidarTextMultiState)entries).MultiLidarText == MultiState.Consistent);              // The "parse as txt" flag

			Assert.IsTrue(((ILidarTextMultiState)entries).MultiFieldMapping == MultiState.Consistent);
			Assert.IsTrue(((ILidarTextMultiState)entries).MultiFieldCount == MultiState.Consistent);        // XYZ for .las
			Assert.IsTrue(((ILidarTextMultiState)entries).MultiForceFullInitialization == MultiState.Consistent);
			Assert.IsTrue(((ILidarTextMultiState)entries).MultiNumHeaderLines == MultiState.Consistent);
			Assert.IsTrue(((ILidarTextMultiState)entries).MultiPreviewFile == MultiState.Consistent);

			Assert.IsTrue(((ILidarTextMultiState)entries).MultiScaleX == MultiState.Consistent);               // Not using the source file after all
			Assert.IsTrue(((ILidarTextMultiState)entries).MultiScaleY == MultiState.Consistent);
			Assert.IsTrue(((ILidarTextMultiState)entries).MultiScaleZ == MultiState.Consistent);
		}
	}
}
