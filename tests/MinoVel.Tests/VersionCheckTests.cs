using System;
using JaldeNia.Version;
using Xunit;

namespace MinoVel.Tests
{
	public class VersionCheckTests
	{
		[Theory]
		[InlineData("2.10", "2.9", 1)]
		[InlineData("2.1", "2.1.0.0", 0)]
		[InlineData("1.0", "1.0.1", -1)]
		[InlineData("3.0.2b", "3.0.10", -1)]
		[InlineData(null, "0.0", 0)]
		[InlineData("2.0", "", 1)]
		public void VersionsCompareByNumericParts(string version1, string version2, int expectedSign)
		{
			Assert.Equal(expectedSign, Math.Sign(VersionComparer.CompareVersions(version1, version2)));
			Assert.Equal(-expectedSign, Math.Sign(VersionComparer.CompareVersions(version2, version1)));
		}

		[Fact]
		public void CheckAgainstTheLocalServerReportsNothingNewer()
		{
			using (var server = new LocalLicenseServer())
			{
				var checker = new VersionChecker { ProductId = "minovel", ProductVersion = "2.4.1", ServerUrl = server.Url + "version" };
				var result = checker.GetVersionInformation();
				Assert.Equal("2.4.1", result.LatestProductVersion);
				Assert.False(result.IsNewerVersionAvailable);
				result.LatestProductVersion = "2.5";
				Assert.True(result.IsNewerVersionAvailable);
			}
		}
	}
}
