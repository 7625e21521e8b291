using CRMApp.Views;
using Xamarin.Forms;
using Xunit;

namespace CRMApp.Tests
{
	public class SignInTests
	{
		// A1 + A2: user and password from the backend's data, then a new PIN, reach the home tiles.
		[Fact]
		public void LogInWithPasswordAndCreatePinReachesHome()
		{
			using var phone = new PhoneSession();
			phone.SignIn();
			phone.WaitForText("Enter 4 digit Pin");
			phone.Do("type npin1 1", "type npin2 2", "type npin3 3", "type npin4 4", "type cpin1 1", "type cpin2 2", "type cpin3 3", "type cpin4 4", "tap pncrtebtn");
			Assert.Contains("Pin created successfully", phone.WaitForAlert().Message);
			phone.Do("alert Ok");
			phone.WaitForPage<MainPage>();
			Assert.Contains("Tap \"Contacts\"", phone.Shown);
			Assert.Contains("Tap \"Enquiry\"", phone.Shown);
		}

		[Fact]
		public void WrongPasswordShowsTheAppsAlert()
		{
			using var phone = new PhoneSession();
			phone.SignIn(password: "wrong");
			var alert = phone.WaitForAlert();
			Assert.Equal("Authentication Failed!", alert.Title);
			Assert.IsType<LoginPage>(phone.Page);
		}

		// A3: the next launch opens the PIN page; the right PIN signs in again.
		[Fact]
		public void NextLaunchSignsInWithThePin()
		{
			string data;
			using (var first = new PhoneSession())
			{
				data = first.DataDir;
				first.SignIn().WaitForText("Enter 4 digit Pin");
				first.Do("type npin1 4", "type npin2 3", "type npin3 2", "type npin4 1", "type cpin1 4", "type cpin2 3", "type cpin3 2", "type cpin4 1", "tap pncrtebtn", "alert Ok");
				first.WaitForPage<MainPage>();
			}
			using var phone = new PhoneSession(data);
			phone.WaitForPage<LoginNewPage>();
			phone.WaitForText("Welcome back Ravi Kumar");
			phone.Do("type epin1 4", "type epin2 3", "type epin3 2", "type epin4 1");
			phone.WaitForPage<MainPage>();
		}
	}
}
