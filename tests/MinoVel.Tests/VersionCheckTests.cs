/*
 * Tests for version checking: comparing dotted version strings part by part, asking a local server
 * for the latest version, and deciding from a date stored in the current user's registry whether
 * an automatic check is due.
 */
using System;
using System.Globalization;
using JaldeNia.Version;
using Microsoft.Win32;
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
			// Swapping the arguments must flip the sign, so each row also checks that the
			// comparison is antisymmetric.
			Assert.Equal(expectedSign, Math.Sign(VersionComparer.CompareVersions(version1, version2)));
			Assert.Equal(-expectedSign, Math.Sign(VersionComparer.CompareVersions(version2, version1)));
		}

		[Fact]
		public void CheckAgainstTheLocalServerReportsNothingNewer()
		{
			using (var server = new LocalLicenseServer())
			{
				// The version check is sent to the local server's own URL with "version" appended.
				var checker = new VersionChecker { ProductId = "minovel", ProductVersion = "2.4.1", ServerUrl = server.Url + "version" };
				var result = checker.GetVersionInformation();
				Assert.Equal("2.4.1", result.LatestProductVersion);
				Assert.False(result.IsNewerVersionAvailable);
				// Setting LatestProductVersion higher than ProductVersion flips
				// IsNewerVersionAvailable, so the flag follows the two versions rather than being
				// stored.
				result.LatestProductVersion = "2.5";
				Assert.True(result.IsNewerVersionAvailable);
			}
		}

		[Fact]
		public void AutomaticCheckIsDueOnlyAfterTheStoredDate()
		{
			const string keyPath = "Software\\JaldeNia+\\General", valueName = "NextVersionCheckDate";
			// Records whether the key already existed, so that the cleanup removes it only when
			// this test created it.
			bool existed;
			using (var probe = Registry.CurrentUser.OpenSubKey(keyPath))
				existed = probe != null;
			using (var key = Registry.CurrentUser.CreateSubKey(keyPath))
			{
				// The current value is kept so the finally block can put it back or, if there was
				// none, delete it.
				object saved = key.GetValue(valueName);
				// A module started by another test has had its check this session; this one asks afresh.
				typeof(LatestUpdatesNotifier).GetField("_updatesChecked", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
					.SetValue(LatestUpdatesNotifier.Instance, false);
				try
				{
					// The "u" format writes the date in universal sortable form using invariant
					// culture.
					key.SetValue(valueName, DateTime.UtcNow.AddHours(1).ToString("u", CultureInfo.InvariantCulture));
					Assert.False(LatestUpdatesNotifier.IsAutomaticCheckAllowed());
					key.SetValue(valueName, DateTime.UtcNow.AddMinutes(-1).ToString("u", CultureInfo.InvariantCulture));
					Assert.True(LatestUpdatesNotifier.IsAutomaticCheckAllowed());
					// A value that is not a date does not block the check.
					key.SetValue(valueName, "not a date");
					Assert.True(LatestUpdatesNotifier.IsAutomaticCheckAllowed());
				}
				finally
				{
					if (saved != null) key.SetValue(valueName, saved); else key.DeleteValue(valueName, false);
				}
			}
			if (!existed)
				Registry.CurrentUser.DeleteSubKey(keyPath, false);
		}
	}
}
