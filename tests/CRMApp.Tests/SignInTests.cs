using System;
using System.Collections.Generic;
using System.Linq;
using CRMApp.Droid;
using CRMApp.Models;
using CRMApp.UtilityComponents;
using CRMApp.Views;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.StandIn;
using Xunit;

namespace CRMApp.Tests
{
	public class SignInTests
	{
		// User and password from the backend's data, then a new PIN, reach the home tiles.
		[Fact]
		public void LogInWithPasswordAndCreatePinReachesHome()
		{
			// Disposing the session answers any alerts still open, lets the loop go idle and saves
			// the properties.
			using var phone = new PhoneSession();
			phone.SignIn();
			phone.WaitForText("Enter 4 digit Pin");
			// The same four digits go into the new-PIN boxes and the confirm boxes before the
			// create button is tapped.
			phone.Do("type npin1 1", "type npin2 2", "type npin3 3", "type npin4 4", "type cpin1 1", "type cpin2 2", "type cpin3 3", "type cpin4 4", "tap pncrtebtn");
			Assert.Contains("Pin created successfully", phone.WaitForAlert().Message);
			phone.Do("alert Ok");
			phone.WaitForPage<MainPage>();
			// Home tiles are checked through their rendered "Tap" labels rather than through page
			// types.
			Assert.Contains("Tap \"Contacts\"", phone.Shown);
			Assert.Contains("Tap \"Enquiry\"", phone.Shown);
		}

		[Fact]
		public void WrongPasswordShowsTheAppsAlert()
		{
			using var phone = new PhoneSession();
			// Only the password is given, so the user stays the default officer1.
			phone.SignIn(password: "wrong");
			var alert = phone.WaitForAlert();
			Assert.Equal("Authentication Failed!", alert.Title);
			Assert.IsType<LoginPage>(phone.Page);
		}

		// The next launch opens the PIN page; the right PIN signs in again.
		[Fact]
		public void NextLaunchSignsInWithThePin()
		{
			string data;
			using (var first = new PhoneSession())
			{
				// The data directory is kept so that the next session reads the PIN and accounts
				// this one saved.
				data = first.DataDir;
				first.SignIn().WaitForText("Enter 4 digit Pin");
				first.Do("type npin1 4", "type npin2 3", "type npin3 2", "type npin4 1", "type cpin1 4", "type cpin2 3", "type cpin3 2", "type cpin4 1", "tap pncrtebtn", "alert Ok");
				first.WaitForPage<MainPage>();
			}
			// A new session resets the static settings to their first values but keeps the saved
			// data, as a relaunch would.
			using var phone = new PhoneSession(data);
			phone.WaitForPage<LoginNewPage>();
			phone.WaitForText("Welcome back Ravi Kumar");
			phone.Do("type epin1 4", "type epin2 3", "type epin3 2", "type epin4 1");
			phone.WaitForPage<MainPage>();
		}

		// Add a second account behind the PIN, switch to it from the saved list, make it the default and remove the other.
		[Fact]
		public void ManageSavedAccounts()
		{
			using var phone = SignedIn();
			// On the home page, element 1 opens the list of saved accounts.
			phone.Do("tap 1").WaitForPage<MultipleUsersPage>();
			// Adding an account first asks for the current PIN; 1234 is the one SignedIn created.
			phone.Do($"tap {IdOf(phone, "Button \"Add User\"")}").Do("type entryPassword 1234", $"tap {IdOf(phone, "Button \"Verify\"")}");
			phone.SignIn("agent1", "Agent@123").WaitForPage<MainPage>();
			phone.Do("tap 1").WaitForText("Meena Devi | agent1");
			// The added account is stored with the PIN of the existing one, so both entries hold
			// "1234".
			Assert.Equal(new[] { "1234", "1234" }, Accounts().Select(a => a.Pin));
			phone.Do($"tap {IdOf(phone, "agent1")}").WaitForText("Welcome back Meena Devi");
			phone.Do("type epin1 1", "type epin2 2", "type epin3 3", "type epin4 4").WaitForPage<MainPage>();
			Assert.DoesNotContain("Tasks Count", phone.Shown);
			phone.Do("tap 1").WaitForPage<MultipleUsersPage>();
			// Within each account's row, unchecked.png makes that account the default and
			// remove.png deletes it; RowAction finds them by the row's user id.
			phone.Do($"tap {RowAction(phone, "agent1", "unchecked.png")}", $"tap {RowAction(phone, "officer1", "remove.png")}");
			Assert.Equal("Are you sure to delete this user", phone.WaitForAlert().Message);
			// After Yes, one row is left, and the saved list holds only agent1 as the default.
			phone.Do("alert Yes").WaitForText("List (1 rows)");
			var left = Assert.Single(Accounts());
			Assert.True(left.UserId == "agent1" && left.IsDefault);
		}

		[Fact]
		public void SavedAccountRulesHoldTheListTogether()
		{
			using var phone = SignedIn();
			phone.Do("tap 1").WaitForPage<MultipleUsersPage>();
			phone.Do($"tap {RowAction(phone, "officer1", "remove.png")}");
			// The only saved account can't be deleted.
			Assert.Equal("Cannot delete this user. Atleast one user must exists", phone.WaitForAlert().Message);
			phone.Do("alert Ok").Do($"tap {IdOf(phone, "Button \"Add User\"")}").Do("type entryPassword 9999", $"tap {IdOf(phone, "Button \"Verify\"")}");
			Assert.Equal("Incorrect Pin", phone.WaitForAlert().Message);
			phone.Do("alert Ok", "type entryPassword 1234").Do($"tap {IdOf(phone, "Button \"Verify\"")}");
			// Signing in again as an account that is already saved is refused, and the list keeps
			// a single entry.
			phone.SignIn();
			Assert.Equal("This user already exists", phone.WaitForAlert().Message);
			Assert.Single(Accounts());
		}

		// "Forgot pin" forgets every saved account and goes back to the full login.
		[Fact]
		public void ForgetAllAccountsGoesBackToLogin()
		{
			string data;
			// The first session is disposed before the second opens, so its saved properties are
			// on disk when the relaunch reads them.
			using (var first = SignedIn()) data = first.DataDir;
			using var phone = new PhoneSession(data);
			phone.WaitForText("Welcome back Ravi Kumar");
			phone.Do($"tap {IdOf(phone, "Forgot pin")}");
			Assert.Equal("This will delete all existing user accounts from app", phone.WaitForAlert().Message);
			phone.Do("alert Cancel");
			Assert.IsType<LoginNewPage>(phone.Page);
			phone.Do($"tap {IdOf(phone, "Forgot pin")}", "alert Continue").WaitForPage<LoginPage>();
			// After Continue, the saved-account list property is null.
			Assert.Null(Application.Current.Properties["MultiUserList"]);
		}

		// The gear on the login page sets the client code; an unknown code is refused.
		[Fact]
		public void SetClientCode()
		{
			// The finally puts the client code back to "enterprise", the value asserted before it
			// is changed.
			try
			{
				using var phone = new PhoneSession();
				phone.WaitForPage<LoginPage>();
				phone.Do("tap settingImage").WaitForPage<SettingsPage>();
				// On the settings page, element 1 is the code entry and element 4 submits it.
				phone.Do("type 1 nosuch", "tap 4");
				Assert.Equal("Sorry, we couldn't reach our servers, please try again later", phone.WaitForAlert().Message);
				phone.Do("alert Ok");
				Assert.IsType<SettingsPage>(phone.Page);
				// A refused code leaves the client code unchanged.
				Assert.Equal("enterprise", AppConstants.ClientCode);
				phone.Do("type 1 Demo", "tap 4");
				Assert.Equal("Settings Configured Successfully", phone.WaitForAlert().Message);
				phone.Do("alert Ok").WaitForPage<LoginPage>();
				// The typed "Demo" is stored as "demo".
				Assert.Equal("demo", Application.Current.Properties["Code"]);
				// The base URL becomes the backend's address followed by "/api/".
				Assert.Equal(PhoneSession.Store.BaseUrl + "/api/", AppConstants.BaseUrl);
				phone.SignIn().WaitForText("Enter 4 digit Pin");
			}
			finally { AppConstants.ClientCode = "enterprise"; }
		}

		// A newer version on the backend shows the out-of-date banner; Yes opens the store, No closes the app.
		[Fact]
		public void ExpiredVersionOffersTheStoreOrClosesTheApp()
		{
			// Raising the backend's version entry "1" to one above the app's own version makes the
			// app treat itself as out of date.
			var versions = PhoneSession.Store.Org["AppVersions"];
			// OpenUri is replaced so the store link is captured instead of opened, and it is
			// restored in the finally.
			var open = Host.OpenUri;
			Uri opened = null;
			try
			{
				versions["1"] = AppConstants.AppVersion + 1;
				Host.OpenUri = u => opened = u;
				using var phone = new PhoneSession();
				phone.WaitForText("Your app is out of date, would you like to update?");
				// While the banner is up, the login button is not rendered.
				Assert.DoesNotContain("btnLogin", phone.Shown);
				phone.Do($"tap {IdOf(phone, "Label \"Yes\"")}");
				Assert.Equal("https://play.google.com/store/apps/details?id=com.GardeTo.SourceCloud", opened?.ToString());
				phone.Do($"tap {IdOf(phone, "Label \"No\"")}");
				// Answering No finishes the activity.
				Assert.True(MainActivity.Instance.IsFinishing);
			}
			finally { versions["1"] = AppConstants.AppVersion; AppConstants.InValidVersion = false; Host.OpenUri = open; }
		}

		[Fact]
		public void CurrentVersionShowsNoBanner()
		{
			using var phone = new PhoneSession();
			phone.WaitForPage<LoginPage>();
			Assert.DoesNotContain("out of date", phone.Shown);
		}

		// Log out from the home page asks first, then goes to the PIN page.
		[Fact]
		public void LogOutAsksThenGoesToPinPage()
		{
			using var phone = SignedIn();
			// Element 3 on the home page is the logout button.
			phone.Do("tap 3");
			Assert.Equal("Are you sure you want to logout?", phone.WaitForAlert().Message);
			// While the question is shown, a tap behind it throws InvalidOperationException, which
			// Do does not retry.
			Assert.Throws<InvalidOperationException>(() => phone.Do("tap menu"));
			phone.Do("alert No");
			Assert.IsType<MainPage>(phone.Page);
			phone.Do("tap 3", "alert Yes").WaitForPage<LoginNewPage>();
			phone.WaitForText("Welcome back Ravi Kumar");
		}

		// Signs in as officer1 and creates the PIN 1234: the home page is shown.
		static PhoneSession SignedIn()
		{
			// The caller owns the session and disposes it with using.
			var phone = new PhoneSession();
			phone.SignIn().WaitForText("Enter 4 digit Pin");
			phone.Do("type npin1 1", "type npin2 2", "type npin3 3", "type npin4 4", "type cpin1 1", "type cpin2 2", "type cpin3 3", "type cpin4 4", "tap pncrtebtn", "alert Ok");
			phone.WaitForPage<MainPage>();
			return phone;
		}

		/// <summary>
		/// The MultiUserList property holds the account list as JSON text, which is read back into
		/// MultipleUserModel entries.
		/// </summary>
		static List<MultipleUserModel> Accounts() => JsonConvert.DeserializeObject<List<MultipleUserModel>>(Application.Current.Properties["MultiUserList"].ToString());

		// The id of the first element on the screen whose line holds the text.
		internal static string IdOf(PhoneSession phone, string text) =>
			phone.WaitForText(text).Split('\n').First(l => l.Contains(text)).Trim().Split(' ')[0];

		// The id of a touchable element inside the list row that holds the text.
		static string RowAction(PhoneSession phone, string row, string text) =>
			phone.Shown.Split('\n').SkipWhile(l => !(l.Contains("#") && l.Contains(row))).Skip(1).First(l => l.Contains(text)).Trim().Split(' ')[0];
	}
}
