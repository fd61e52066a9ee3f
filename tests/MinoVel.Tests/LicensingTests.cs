/*
 * Tests the licensing gate end to end. A local server refuses every trial, activation and
 * deactivation. Saved records round-trip, but the checks refuse codes the server did not issue.
 * Trial dates expire, and the licence dialogues that LicenseValidator shows report the refusal.
 * LicensingHelpers keeps static settings (ServerUrl, LicenseRegKeyPath), so each test sets them
 * and Dispose resets them.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using JaldeNia.Licensing;
using Xunit;

namespace MinoVel.Tests
{
	/// <summary>
	/// The licensing gate against the local stand-in server, with the license records kept under a
	/// test registry key that is removed afterwards.
	/// </summary>
	public class LicensingTests : IDisposable
	{
		/// <summary>
		/// Every test key lives under this root, so Dispose can remove them all in one call.
		/// </summary>
		private const string TestKeyRoot = "Software\\JaldeNia+Tests";
		/// <summary>
		/// A 256-character code that the server never issued, used to fill the stored license
		/// fields.
		/// </summary>
		private static readonly string FakeCode = string.Concat(Enumerable.Repeat("0123456789ABCDEF", 16));
		private readonly LicensedToolBase _tool = new AuthorAnonymizerWord();
		private readonly string _systemId = LicensingHelpers.GetSystemId();

		public LicensingTests()
		{
			// xUnit builds a new instance for each test, so each test gets its own key path and
			// sees no records from another test.
			LicensingHelpers.LicenseRegKeyPath = TestKeyRoot + "\\License\\" + Guid.NewGuid().ToString("N");
		}

		/// <summary>
		/// Clears the static settings so later code does not reach a closed server or the test key.
		/// Passing false to DeleteSubKeyTree means no error if the tree was never created.
		/// </summary>
		public void Dispose()
		{
			LicensingHelpers.ServerUrl = null;
			LicensingHelpers.LicenseRegKeyPath = null;
			Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(TestKeyRoot, false);
		}

		[Fact]
		public void ServerRefusesTrialActivationAndDeactivationAndNoLicenseIsStored()
		{
			using (var server = new LocalLicenseServer())
			{
				LicensingHelpers.ServerUrl = server.Url;
				string productId = LicensingHelpers.GetInternalProductId(LicenseType.IndividualTool, _tool);

				// Each server call fails with its own exception type and code: IncorrectRequest
				// for the trial, LicenseNotRegistered for activation, NotActivated for
				// deactivation.
				var trialRefusal = Assert.Throws<LicensingException>(() => LicensingHelpers.GetServerTrialInfo(_systemId, productId));
				Assert.Contains("IncorrectRequest", trialRefusal.Message);
				var activationRefusal = Assert.Throws<ActivationException>(() => LicensingHelpers.GetServerActivationInfo("Someone", productId, _systemId));
				Assert.Equal(ActivationErrorCode.LicenseNotRegistered, activationRefusal.Code);
				var deactivationRefusal = Assert.Throws<DeactivationException>(() => LicensingHelpers.DeactivateFromServer("Someone", productId, _systemId));
				Assert.Equal(DeactivationErrorCode.NotActivated, deactivationRefusal.Code);
			}

			// After the refusals nothing was written, so the check reports Invalid and no licence
			// or trial record exists.
			Assert.Equal(LicenseInfoCheckResult.Invalid, LicensingHelpers.CheckLicenseInfo(_tool, _systemId));
			Assert.Empty(LicensingHelpers.GetAllLicenses());
			string date, code;
			Assert.False(LicensingHelpers.GetRegistryTrialInfoExt(_tool, out date, out code));
		}

		[Fact]
		public void StoredRecordsRoundTripButCodesNotIssuedByTheServerAreRefused()
		{
			// Writes a licence record directly, with no server involved. The system id is saved
			// separately for the same tool.
			LicensingHelpers.SaveRegistryLicenseInfoExt(LicenseType.IndividualTool, _tool, "Someone", FakeCode, FakeCode);
			LicensingHelpers.SaveRegistrySystemId(_systemId, LicenseType.IndividualTool, _tool);

			var stored = Assert.Single(LicensingHelpers.GetAllLicenses());
			Assert.Equal(LicenseType.IndividualTool, stored.LicenseType);
			Assert.True(LicensedToolBase.Equals(_tool, stored.Tool));
			Assert.Equal(new[] { "Someone", FakeCode, FakeCode, _systemId },
				new[] { stored.LicenseName, stored.LicenseCode, stored.LicenseActivationCode, stored.SystemId });
			// The record reads back field for field, but because the server did not issue the
			// codes, it is invalid. The check then reports WrongLicenseCode rather than Invalid.
			Assert.False(stored.IsValid);
			Assert.Equal(LicenseInfoCheckResult.WrongLicenseCode, LicensingHelpers.CheckLicenseInfo(_tool, _systemId));
			LicenseType licenseType;
			LicensedToolBase tool;
			Assert.False(LicensingHelpers.FindLicensedProduct("Someone", FakeCode, out licenseType, out tool));

			// A trial 30 days ahead is stored and read back. The trial info built from it still
			// fails validation because its code is not the server's.
			LicensingHelpers.SaveRegistryTrialInfo(_tool, DateTime.Today.AddDays(30).ToString(LicensingHelpers.TrialDateFormat), FakeCode);
			string date, code;
			Assert.True(LicensingHelpers.GetRegistryTrialInfoExt(_tool, out date, out code));
			Assert.False(LicensingHelpers.ValidateServerTrialInfo(LicensingHelpers.ConstructTrialInfo(_systemId, _tool.Id, date, code)));

			// Deleting the code keeps the record with a null LicenseCode, which drops the check
			// back to Invalid.
			LicensingHelpers.DeleteRegistryLicenseCodeExt(LicenseType.IndividualTool, _tool);
			Assert.Null(Assert.Single(LicensingHelpers.GetAllLicenses()).LicenseCode);
			Assert.Equal(LicenseInfoCheckResult.Invalid, LicensingHelpers.CheckLicenseInfo(_tool, _systemId));
		}

		[Fact]
		public void TrialCannotContinuePastItsExpirationDate()
		{
			using (var expired = new TrialBox(DateTime.Today.AddDays(-1).ToString(LicensingHelpers.TrialDateFormat), _tool))
			using (var running = new TrialBox(DateTime.Today.ToString(LicensingHelpers.TrialDateFormat), _tool))
			using (var unreadable = new TrialBox("31/12/2999", _tool))
			{
				// Yesterday has expired, but today still runs.
				Assert.True(expired.IsExpired);
				Assert.False(running.IsExpired);
				// Even a far-future date is expired when written as 31/12/2999, so this text is
				// not read as a valid date.
				Assert.True(unreadable.IsExpired);
			}
		}

		[Fact]
		public void GatedToolShowsTheLicenceDialogueWhichReportsTheRefusalAndLetsNothingThrough()
		{
			// Validate shows modal dialogues. The WinForms timer ticks on the same thread while
			// they run, and its handler drives them.
			using (var server = new LocalLicenseServer())
			using (var timer = new Timer { Interval = 100 })
			{
				LicensingHelpers.ServerUrl = server.Url;
				string reported = null;
				string headline = null;
				timer.Tick += (sender, e) =>
				{
					var forms = Application.OpenForms.Cast<Form>().ToList();
					var troubleshooter = forms.OfType<DialogLicenseException>().FirstOrDefault();
					// The exception dialogue is read and closed first. The checker's Cancel is
					// clicked only after a report was seen and the button is visible, so the
					// refusal is recorded before the gate gives up.
					if (troubleshooter != null)
					{
						reported = troubleshooter.Exception.ToString();
						headline = troubleshooter.Controls.Find("lblExceptionMessage", true).Single().Text;
						troubleshooter.Close();
						return;
					}
					var cancel = forms.OfType<LicenseCheckerDlg>().SelectMany(f => f.Controls.Find("btnCancel", true)).OfType<Button>().FirstOrDefault();
					if (reported != null && cancel != null && cancel.Visible)
						cancel.PerformClick();
				};
				timer.Start();
				// The gate returns false and stores nothing.
				Assert.False(LicenseValidator.Instance.Validate(new AuthorAnonymizerWord()));
				Assert.Contains("IncorrectRequest", reported);
				// The dialogue's message states the refusal, not the task's wrapper ("One or more errors occurred.").
				Assert.Equal("The licensing server refused the trial: IncorrectRequest.", headline);
				Assert.Empty(LicensingHelpers.GetAllLicenses());
			}
		}
	}
}
