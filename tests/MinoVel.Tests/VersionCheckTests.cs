using System;
using System.Linq;
using System.Text;
using JaldeNia.Security;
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

		[Fact]
		public void ManagedMd5MatchesTheFrameworkAcrossBlockBoundaries()
		{
			using (var framework = System.Security.Cryptography.MD5.Create())
			{
				foreach (int length in new[] { 0, 1, 55, 56, 63, 64, 65, 119, 120, 200 })
				{
					byte[] data = Encoding.ASCII.GetBytes(new string('a', length)).Select((b, i) => (byte)(b + i)).ToArray();
					Assert.Equal(framework.ComputeHash(data), new JaldeNia.Security.MD5 { ValueAsByte = data }.FingerPrintAsByte);
				}
			}
			Assert.Equal("9E107D9D372BB6826BD81D3542A419D6",
				BitConverter.ToString(Md5Hasher.ComputeHash(Encoding.ASCII.GetBytes("The quick brown fox jumps over the lazy dog"))).Replace("-", ""));
		}
	}
}
