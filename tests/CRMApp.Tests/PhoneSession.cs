using System;
using System.IO;
using System.Linq;
using System.Reflection;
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
		/// <summary>
		/// One backend serves the whole test run and every session shares it. Tests run one at a
		/// time because they all read and change its Store.
		/// </summary>
		static readonly CrmServer.Server Server = CrmServer.Program.Start(0);
		public static CrmServer.Store Store => Server.Store;
		public readonly string DataDir;
		public MainLoop Loop { get; private set; }

		// Each session is a fresh start of the app's process: its static settings begin as they were at the first start.
		static readonly FieldInfo[] Settings = typeof(CRMApp.UtilityComponents.AppConstants).GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).Where(f => !f.IsLiteral && !f.IsInitOnly).ToArray();
		static readonly object[] FirstValues = Settings.Select(f => f.GetValue(null)).ToArray();

		public PhoneSession(string dataDir = null)
		{
			// Strings and value types are put back as captured. Any other object becomes a new
			// instance of its type, so a collection filled by an earlier session starts empty
			// instead of being shared. That type needs a public parameterless constructor.
			foreach (var (field, value) in Settings.Zip(FirstValues))
				field.SetValue(null, value == null || value is string || value.GetType().IsValueType ? value : Activator.CreateInstance(value.GetType()));
			Program.Quiet = TimeSpan.FromMilliseconds(150);
			// A given directory is used as it is, so a second session on it sees what the first
			// one saved in Quit.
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
				// A slow backend answer may not have filled the screen yet: retry what isn't there until the wait runs out.
				var until = DateTime.UtcNow.AddSeconds(15);
				while (true)
				{
					// Only ArgumentException, thrown when the element isn't there yet, is retried.
					// Any other exception reaches the test at once.
					try { Screen.Do(c); break; }
					catch (ArgumentException) when (DateTime.UtcNow < until) { Loop.RunUntilIdle(Program.Quiet); }
				}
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
			// What the app still does after the test has seen enough runs out before it closes.
			for (int i = 0; i < 10 && (i == 0 || Host.CurrentAlert != null); i++)
			{
				while (Host.CurrentAlert != null) Host.CurrentAlert.Answer(null);
				Loop.RunUntilIdle(Program.Quiet);
			}
			Quit();
		}
	}
}
