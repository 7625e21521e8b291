using System;
using System.IO;
using CRMApp.Phone;
using Xamarin.Forms;
using Xamarin.Forms.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CRMApp.Tests
{
	// The app as a user meets it: the backend stand-in in-process, the phone started through MainActivity, commands typed in.
	public sealed class PhoneSession : IDisposable
	{
		static readonly CrmServer.Server Server = CrmServer.Program.Start(0);
		public static CrmServer.Store Store => Server.Store;
		public readonly string DataDir;
		public MainLoop Loop { get; private set; }

		public PhoneSession(string dataDir = null)
		{
			Program.Quiet = TimeSpan.FromMilliseconds(150);
			DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "crmapp-tests", Guid.NewGuid().ToString("N"));
			lock (Host.Log) Host.Log.Clear();
			Loop = Program.Start(Server.BaseUrl, DataDir);
		}

		public Page Page => Screen.CurrentPage;
		public string Shown => Screen.Render();

		public PhoneSession Do(params string[] commands)
		{
			foreach (var c in commands)
			{
				Screen.Do(c);
				Loop.RunUntilIdle(Program.Quiet);
			}
			return this;
		}

		public bool WaitFor(Func<bool> done) => Loop.RunUntil(done, TimeSpan.FromSeconds(15));

		public T WaitForPage<T>() where T : Page
		{
			Assert.True(WaitFor(() => Page is T), $"expected {typeof(T).Name}, screen:\n{Shown}");
			return (T)Page;
		}

		public string WaitForText(string text)
		{
			Assert.True(WaitFor(() => Shown.Contains(text)), $"expected \"{text}\" on the screen:\n{Shown}");
			return Shown;
		}

		public Alert WaitForAlert()
		{
			Assert.True(WaitFor(() => Host.CurrentAlert != null), $"expected an alert, screen:\n{Shown}");
			return Host.CurrentAlert;
		}

		// Signs in as a user of the backend's data, from LoginPage to the home page.
		public PhoneSession SignIn(string user = "officer1", string password = "Pass@123")
		{
			WaitForPage<CRMApp.Views.LoginPage>();
			return Do($"type entryUserName {user}", $"type entryPassword {password}", "tap btnLogin");
		}

		public void Quit() { Host.SaveProperties(); Application.Current = null; }

		public void Dispose()
		{
			while (Host.CurrentAlert != null) Host.CurrentAlert.Answer(null);
			Quit();
		}
	}
}
