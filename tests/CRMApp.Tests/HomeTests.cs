/*
 * Drives the app through a `PhoneSession`: each test signs in and creates a PIN to reach the main
 * page, then acts on elements by the ids that `IdOf` finds in the screen text. It checks either
 * that text (`phone.Shown`) or the rows of the shared backend `Store`. `EmiCalculator` builds on
 * `Home`. Tests that change static app or Bluetooth state set it back in `finally` blocks, so
 * later tests start from the defaults.
 */
using System;
using System.Linq;
using Android.Bluetooth;
using CRMApp.UtilityComponents;
using CRMApp.Views;
using CRMApp.Views.CRM;
using CRMApp.Views.DetailViewContact;
using Xunit;
using static CRMApp.Tests.SignInTests;

namespace CRMApp.Tests
{
	public class HomeTests
	{
		// agent1's menu rights leave out the tiles and side-menu entries officer1 has.
		[Fact]
		public void HomeTilesFollowMenuRights()
		{
			// Signing in as agent1 with its own password makes the tiles reflect that user's
			// rights rather than those of the default officer1.
			using var phone = Home("agent1", "Agent@123");
			// Tiles appear in the screen text as `Tap "<name>"` lines, so finding that exact
			// string means the tile is shown.
			foreach (var tile in new[] { "Contacts", "Leads", "Dash Board", "EMI Calculator", "Repair Tasks" }) Assert.Contains($"Tap \"{tile}\"", phone.Shown);
			foreach (var tile in new[] { "FI", "Tasks Count", "Approval Tasks", "Enquiry" }) Assert.DoesNotContain($"Tap \"{tile}\"", phone.Shown);
			// Waiting for "Search Contact" makes sure the side menu has rendered. Without it, the
			// `DoesNotContain` check below could pass on a menu that never opened.
			phone.Do("tap menu").WaitForText("Search Contact");
			Assert.DoesNotContain("Field Investigation", phone.Shown);
			phone.Do($"tap {IdOf(phone, "Dashboard")}").WaitForPage<CRMDashbordPage>();
		}

		[Fact]
		public void ProfileCardShowsTheSignedInUser()
		{
			using var phone = Home();
			// "tap 2" acts on element id 2 directly; the text awaited shows that this element
			// opens the profile card.
			phone.Do("tap 2").WaitForText("Name: Ravi Kumar");
			Assert.Contains("Mobile: 9876543210", phone.Shown);
			Assert.Contains("Organisation: Sample Finance Ltd", phone.Shown);
			Assert.Contains("Ver: 1.0.32", phone.Shown);
			phone.Do($"tap {IdOf(phone, "Close")}");
			Assert.DoesNotContain("Name: Ravi Kumar", phone.Shown);
		}

		// The charts count the backend's leads by status and closed deals by month.
		[Fact]
		public void DashboardChartsCountTheLeads()
		{
			using var phone = Home();
			// The expected counts come from the same rows the backend serves. If the store held
			// three leads with status 0 and one with status 1, the screen must read "Chart Active
			// 3 | Pending for Approval 1".
			var leads = PhoneSession.Store.Rows("leads").ToList();
			phone.Do($"tap {IdOf(phone, "Dash Board")}").WaitForText("Chart Active");
			Assert.Contains($"Chart Active {leads.Count(l => (int)l["StatusId"] == 0)} | Pending for Approval {leads.Count(l => (int)l["StatusId"] == 1)}", phone.Shown);
			// Closed leads are those with status 4. The month chart is checked only for the month
			// of the first closed lead, so the store must hold at least one, or `closed[0]`
			// throws.
			var closed = leads.Where(l => (int)l["StatusId"] == 4).Select(l => DateTime.Parse((string)l["CreatedOn"])).ToList();
			// If two closed leads were created in month 3, the expected text is "Chart", then the
			// `Months` member for 3, then "2".
			Assert.Contains($"Chart {((Months)closed[0].Month).ToString()} {closed.Count(d => d.Month == closed[0].Month)}", phone.Shown);
		}

		[Fact]
		public void TaskCountsComeFromTheBackend()
		{
			using var phone = Home();
			var tasks = PhoneSession.Store.Rows("tasks").ToList();
			phone.Do($"tap {IdOf(phone, "Tasks Count")}").WaitForPage<TaskCountPage>();
			// The count label sits on the screen line just before its caption, so `i - 1` and `j -
			// 1` read the numbers. This needs neither caption to be the first line.
			var lines = phone.WaitForText("Task Inprogress").Split('\n');
			int i = Array.FindIndex(lines, l => l.Contains("Task Inprogress")), j = Array.FindIndex(lines, l => l.Contains("Task Repair"));
			Assert.EndsWith($"Label \"{tasks.Count(t => (int)t["TaskStatusId"] == 0)}\"", lines[i - 1].TrimEnd());
			Assert.EndsWith($"Label \"{tasks.Count(t => (int)t["TaskStatusId"] == 3)}\"", lines[j - 1].TrimEnd());
		}

		// Diminishing and flat EMIs match the formulas for 1,00,000 at 12% a year over 12 monthly instalments.
		[Fact]
		public void EmiCalculatorMatchesTheFormula()
		{
			using var phone = EmiCalculator();
			// Element 5 takes the principal, 6 the instalments, 7 the interest, 8 the instalment
			// type and 9 the days in year. Toggle 4 switches the calculation method.
			phone.Do("toggle 4", "type 5 100000", "type 6 12", "type 7 12", "pick 8 Monthly", "pick 9 365", $"tap {IdOf(phone, "Calculate EMI")}");
			// r = 0.01 and f = 1.01^12 ≈ 1.126825, so the diminishing EMI is 100000 × 0.01 ×
			// 1.126825 / 0.126825 ≈ 8884.88.
			double r = 0.12 / 12, f = Math.Pow(1 + r, 12);
			phone.WaitForText($"Label \"{Math.Round(100000 * r * f / (f - 1), 2):0.00}\"");
			phone.Do("toggle 4", $"tap {IdOf(phone, "Calculate EMI")}");
			// Flat EMI is (100000 + 100000 × 0.01 × 12) / 12 = 112000 / 12 = 9333.33.
			phone.WaitForText($"Label \"{Math.Round((100000 + 100000 * r * 12) / 12, 2):0.00}\"");
			phone.Do($"tap {IdOf(phone, "Reset")}");
			Assert.DoesNotContain("EMIAmount", phone.Shown);
			Assert.Contains("Entry [] (Enter Principal)", phone.Shown);
		}

		[Fact]
		public void EmiCalculatorAsksForEachMissingValue()
		{
			using var phone = EmiCalculator();
			// The steps run in order, and each one supplies the value the previous alert asked
			// for, so the next check fires. The first step enters nothing for the principal.
			// "0100" and "012" are refused as invalid because of their leading zeros.
			foreach (var (command, message) in new[] { ("show", "Please enter Principal amount"), ("type 5 0100", "Please enter valid Principal amount"),
				("type 5 100000", "Please enter Installments"), ("type 6 012", "Please enter valid Installments"), ("type 6 12", "Please enter Interest"),
				("type 7 12", "Please select Installment Type"), ("pick 8 Quarterly", "Please select DaysInYear") })
			{
				phone.Do(command, "tap 10");
				Assert.Equal(message, phone.WaitForAlert().Message);
				// Each alert is dismissed before the next step acts on the form.
				phone.Do("alert Ok");
			}
			// The last step leaves the days in year unset, so no result is ever shown.
			Assert.DoesNotContain("EMIAmount", phone.Shown);
		}

		// Turning on detailed data entry makes "Add Contacts" open the detailed customer form.
		[Fact]
		public void DetailedDataEntryToggleOpensTheDetailedForm()
		{
			try
			{
				using var phone = Home();
				phone.Do($"tap {IdOf(phone, "User Preference")}").WaitForPage<CustomerPreferencePage>();
				Assert.Contains("Label \"Field Officer\"", phone.Shown);
				phone.Do($"toggle {IdOf(phone, "Switch off")}", "back").WaitForPage<MainPage>();
				phone.Do($"tap {IdOf(phone, "Contacts")}").Do($"tap {IdOf(phone, "Add Contacts")}").WaitForPage<CreateCustomerDetailsPage>();
			}
			finally { AppConstants.IsDetailView = false; }
		}

		// The paired printers are listed; choosing one connects to it and goes back.
		[Fact]
		public void SelectABluetoothPrinter()
		{
			try
			{
				using var phone = Home();
				// The two pairs register bonded devices by name and address. The `finally` block
				// clears them together with the chosen `BTDevice`.
				phone.Do("pair BT-Printer 58mm 00:11:22:33:44:55", "pair Zebra ZQ320 AC:3F:A4:10:20:30", $"tap {IdOf(phone, "Printer Settings")}").WaitForPage<PrinterSettingsPage>();
				phone.WaitForText("List (2 rows)");
				phone.Do($"tap {IdOf(phone, "Label \"Zebra ZQ320\" (tap)")}").WaitForPage<MainPage>();
				Assert.Equal("Zebra ZQ320", AppConstants.BTDevice);
			}
			finally { BluetoothAdapter.DefaultAdapter.BondedDevices.Clear(); AppConstants.BTDevice = string.Empty; }
		}

		// The search page filters the centres and hands back the index in the full list.
		[Fact]
		public void PickerSearchFiltersAndReturnsTheChoice()
		{
			using var phone = Home();
			phone.Do($"tap {IdOf(phone, "Contacts")}").Do($"tap {IdOf(phone, "Add Contacts")}").WaitForPage<CreateContactPage>();
			phone.Do($"tap {IdOf(phone, "Button \"Search\"")}").WaitForPage<PickerSearchPage>();
			// Three centres are listed. Typing "kk" leaves only "KK Nagar", so the filter ignores
			// case.
			phone.WaitForText("List (3 rows)");
			phone.Do("type entrySearch kk").WaitForText("List (1 rows)");
			phone.Do($"tap {IdOf(phone, "Tap \"KK Nagar\"")}").WaitForPage<CreateContactPage>();
			phone.WaitForText("Picker \"Centre*\" = KK Nagar");
		}

		/// <summary>
		/// Waiting for the PIN prompt makes sure its fields exist before PIN 1234 is typed into the
		/// new and confirm fields. The closing "alert Ok" dismisses the alert that follows creating
		/// the PIN.
		/// </summary>
		static PhoneSession Home(string user = "officer1", string password = "Pass@123")
		{
			var phone = new PhoneSession();
			phone.SignIn(user, password).WaitForText("Enter 4 digit Pin");
			phone.Do("type npin1 1", "type npin2 2", "type npin3 3", "type npin4 4", "type cpin1 1", "type cpin2 2", "type cpin3 3", "type cpin4 4", "tap pncrtebtn", "alert Ok");
			phone.WaitForPage<MainPage>();
			return phone;
		}

		static PhoneSession EmiCalculator()
		{
			var phone = Home();
			phone.Do($"tap {IdOf(phone, "EMI Calculator")}").WaitForPage<EMICalculator>();
			return phone;
		}
	}
}
