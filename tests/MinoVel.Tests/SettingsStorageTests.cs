/*
 * Checks that ExcelData writes row items into the columns mapped by AddColumn, and that the
 * registry helpers read back saved values and fall back to defaults.
 */
using System;
using System.IO;
using JaldeNia.Office.Excel;
using JaldeNia.Registry;
using Microsoft.Win32;
using Xunit;

namespace MinoVel.Tests
{
	public class SettingsStorageTests
	{
		[Fact]
		public void ExcelDataPlacesEachRowIndexInItsDeclaredColumnAndHandsTheDataRangeToTheFormatter()
		{
			var data = new ExcelData();
			// Column 1 takes item 1 of each row and column 2 takes item 0, so the formatter sees
			// "=b" at the top left and "c" at the bottom right.
			data.AddColumn(1, 1);
			data.AddColumn(2, 0);
			data.AddRow(2, new object[] { "a", "=b".GetValidCellValue() });
			data.AddRow(3, new object[] { "c", null });
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
			object topLeft = null, bottomRight = null;
			try
			{
				Assert.True(data.SaveToFile(path, "", false, (range, sheet, book, app) =>
				{
					topLeft = range[1, 1].Value2;
					bottomRight = range[2, 2].Value2;
					return true;
				}));
				Assert.True(File.Exists(path));
			}
			finally
			{
				File.Delete(path);
			}
			// The cell is expected to hold the text "=b", not a formula result.
			Assert.Equal("=b", topLeft);
			Assert.Equal("c", bottomRight);
		}

		[Fact]
		public void RegistryValuesRoundTripAndMissingValuesGiveTheDefault()
		{
			string key = @"Software\MinoVel.Tests\" + Guid.NewGuid().ToString("N");
			try
			{
				RegistryHelpers.SaveIntegerValue(RegistryHive.CurrentUser, key, "Scope", 3);
				RegistryHelpers.SaveStringValue(RegistryHive.CurrentUser, key, "Flag", "yes");
				Assert.Equal(3, RegistryHelpers.GetIntegerValue(RegistryHive.CurrentUser, key, "Scope", 0));
				Assert.True(RegistryHelpers.GetBooleanValue(RegistryHive.CurrentUser, key, "Flag", false));
				// Scope is stored as an integer value, so reading it as a string gives the
				// default.
				Assert.Equal("none", RegistryHelpers.GetStringValue(RegistryHive.CurrentUser, key, "Scope", "none"));
				Assert.Equal(7, RegistryHelpers.GetIntegerValue(RegistryHive.CurrentUser, key + "x", "Scope", 7));
			}
			finally
			{
				// Deletes the whole test tree; false means no exception if it is already gone.
				Registry.CurrentUser.DeleteSubKeyTree(@"Software\MinoVel.Tests", false);
			}
		}
	}
}
