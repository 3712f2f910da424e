using System;
using System.Text;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using gxcommon_wpf;


namespace UnitTests
{
	/// <summary>
	/// Test class that verifies C# converter code that is used in XAML
	/// </summary>
	[TestClass]
	public class ConverterTest
	{
		/// <summary>
		/// Tests that the path-parsing converter is working correctly for several types of inputs
		/// </summary>
		[TestMethod]
		[TestCategory("WPF")]
		public void PathParsingConverterTest()
		{
			// A drive-rooted Windows path with two folders and one extension, so every part has a
			// distinct expected value.
			string testPath = @"C:\folder1\folder2\the_file.txt";
			PathParsingConverter cvrt = new PathParsingConverter();

			cvrt.WhichPathPart = PathParsingConverter.PathParts.FullPath;
			Assert.AreEqual(testPath, cvrt.Convert(testPath, typeof(string), null, null) as string);

			cvrt.WhichPathPart = PathParsingConverter.PathParts.FolderPath;
			Assert.AreEqual(@"C:\folder1\folder2", cvrt.Convert(testPath, typeof(string), null, null) as string);

			cvrt.WhichPathPart = PathParsingConverter.PathParts.FileNameAndExt;
			Assert.AreEqual(@"the_file.txt", cvrt.Convert(testPath, typeof(string), null, null) as string);

			// Only the final extension is removed, which leaves the underscore in the name
			// untouched.
			cvrt.WhichPathPart = PathParsingConverter.PathParts.FileNameNoExt;
			Assert.AreEqual(@"the_file", cvrt.Convert(testPath, typeof(string), null, null) as string);

			// The extension is expected with its leading dot.
			cvrt.WhichPathPart = PathParsingConverter.PathParts.Extension;
			Assert.AreEqual(@".txt", cvrt.Convert(testPath, typeof(string), null, null) as string);

		}

		/// <summary>
		/// Text in the ratio field that is not a number leaves the ratio as it was, and unchecking
		/// the box still restores the last ratio that was typed.
		/// </summary>
		[TestMethod]
		[TestCategory("WPF")]
		public void CompressionRatioConverterTest()
		{
			CRConverter cvrt = new CRConverter();
			Assert.AreEqual(12.0, cvrt.ConvertBack("12", typeof(double), null, null));
			Assert.IsNotInstanceOfType(cvrt.ConvertBack("abc", typeof(double), null, null), typeof(double));
			Assert.AreEqual(12.0, cvrt.ConvertBack(false, typeof(double), null, null));
		}
	}
}
