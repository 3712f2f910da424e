using Microsoft.VisualStudio.TestTools.UnitTesting;
using System.Collections.Generic;
using System.Linq;
using GeoEngineCLR;

namespace UnitTests
{
	[TestClass]
	public class SerialNumber
	{
		/// <summary>
		/// Covers wrong prefixes, wrong version fields, a short last group and a two-group key;
		/// each must be rejected.
		/// </summary>
		private static IList<string> noGoodLicenses = new List<string>
		{  
			// Any of these licenses should fail:
			"2000-9001-AENW-LTYA-ZASQ-CCXS",
			"21F0-9501-ATQW-FTRA-NATW-CQMC",
			"20XN-9501-WCTC-KASD-TSAT-ABWU",
			"200N-9501-WJVC-LAST-TSAK-AOOI",
			"2000-9502-AWDA-VRXS-CTSR-TPAI",
			"20F1-9502-WOTC-FAXV-TSAV-ANOE",
			"200N-9501-WWVC-LAST-TSAK-AOOI",
			"30F0-9503-AJEA-HWIS-CSSZ-TBAH",
			"2000-950T-AKFA-RWES-CCSX-TGA",
			"20F0-950T-AVRW-FTYA-UASO-DJMS",
			"2000-950U-ADSW-PTYA-BASH-CQWU",
			"20F0-950U",
		};

		/// <summary>
		/// Keys in the 950S and 950U forms are all expected to be rejected by the version check.
		/// </summary>
		private static IList<string> old95Licenses = new List<string>
		{
			// These are 95.0 standard (XY/Z) licenses that have expired and are no longer acceptable
			"2010-950S-WTWA-MARL-TSAQ-AFNM",
			"2010-950S-APGA-HWMS-ALSM-TDAN",
			"2010-950S-ARHW-ANTA-SALA-TTAM",
			"2010-950S-AAIW-LNTA-SALT-URAM",
			"201R-950S-AXJW-RTTA-SADK-RZAM",
			"201R-950S-AZKW-RTTA-SADY-SZAM",
			"201R-950S-AQLW-GTTA-SADG-TYAM",
			"201R-950S-ADMW-OTTA-DASU-AGMU",
			// These are 95.0 unlimited (XYZ) licenses that have expired and are no longer acceptable
			"2010-950U-WIXA-ZARJ-TSAW-ACVP",
			"2010-950U-WCYA-PASJ-TSAY-ADVP",
			"2010-950U-WVYA-XATJ-TSAE-AGVP",
			"2010-950U-AGAA-TWPU-AJSP-TKAV",
			"201R-950U-AKPW-NTGA-NASM-AUQR",
			"201R-950U-AQQW-ATGA-NASH-AJQS",
			"201R-950U-AMRW-MTGA-NASZ-ADQT",
			"201R-950U-WUTA-BAUN-TSAU-AGGQ",
		};

		/// <summary>
		/// Keys in the 100S and 100U forms that the version check must accept.
		/// </summary>
		private static IList<string> validLicenses = new List<string>
		{
			// These are SID Encode 9 compatible unlimited XYZ keys
			"201F-100S-AOPW-ITOA-CASN-CWPS",
			// These are SID Encode 9 compatible LIDAR keys
			"201L-100S-WQXC-NASJ-TSAX-AUAC",
			// These are SID Encode 9 compatible unlimited XYZ keys
			"201F-100U-WOTC-EASX-TSAU-AIHR",
			// These are SID Encode 9 compatible LIDAR keys
			"201L-100U-ACNW-KTMA-NAST-CMSS",
		};

		[TestMethod]
		public void TestValidSerialNumbers()
		{
			// The out value is required by the call signature but is not checked here.
			string expiredVersion;
			foreach (string test in validLicenses)
			{
				Assert.IsTrue(StaticMethods.SerialNumberVersionCheck(test, out expiredVersion));
			}
		}

		[TestMethod]
		public void TestInvalidSerialNumbers()
		{
			string expiredVersion;
			// Union also removes duplicates, so a key listed in both lists is tested only once.
			foreach (string test in noGoodLicenses.Union(old95Licenses))
			{
				Assert.IsFalse(StaticMethods.SerialNumberVersionCheck(test, out expiredVersion));
			}
		}

	}
}
