// Stand-in for Microsoft.AppCenter (+ Analytics, Crashes): every call writes one line to Host.Log; a crash is kept for the next session.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms.StandIn;

namespace Microsoft.AppCenter
{
	public static class AppCenter
	{
		/// <summary>
		/// The app secret is ignored and nothing is sent to App Center: each call here only writes
		/// a line to the log.
		/// </summary>
		public static void Start(string appSecret, params Type[] services)
		{
			Log("AppCenter.Start " + string.Join(", ", services.Select(s => s.Name)));
			if (services.Contains(typeof(Crashes.Crashes))) Crashes.Crashes.Start();
		}

		public static void SetUserId(string userId) => Log("AppCenter.SetUserId " + userId);

		internal static void Log(string line) => Host.Log.Add(line);
	}
}

namespace Microsoft.AppCenter.Analytics
{
	public class Analytics
	{
		public static void TrackEvent(string name) => AppCenter.Log("Analytics.TrackEvent " + name);
	}
}

namespace Microsoft.AppCenter.Crashes
{
	public class ErrorReport
	{
		public Exception Exception { get; set; }
	}

	public class Crashes
	{
		static string _lastCrash;

		// The unhandled exception of this session is written beside the Properties file and reported in the next one.
		internal static void Start()
		{
			var file = Host.PropertiesFile == null ? null : Host.PropertiesFile + ".crash";
			if (file == null) return;
			if (File.Exists(file)) { _lastCrash = File.ReadAllText(file); File.Delete(file); }
			AppDomain.CurrentDomain.UnhandledException += (s, e) => File.WriteAllText(file, e.ExceptionObject.ToString());
		}

		public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
		{
			var line = "Crashes.TrackError " + (exception == null ? "(no exception)" : exception.GetType().Name + ": " + exception.Message)
				+ (properties == null ? "" : " {" + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value)) + "}");
			AppCenter.Log(line);
			Console.Error.WriteLine(exception?.StackTrace == null ? line : line + Environment.NewLine + exception.StackTrace);
		}

		public static Task<bool> HasCrashedInLastSessionAsync()
		{
			AppCenter.Log("Crashes.HasCrashedInLastSession " + (_lastCrash != null));
			return Task.FromResult(_lastCrash != null);
		}

		public static Task<ErrorReport> GetLastSessionCrashReportAsync()
		{
			AppCenter.Log("Crashes.GetLastSessionCrashReport");
			return Task.FromResult(new ErrorReport { Exception = _lastCrash == null ? null : new Exception(_lastCrash) });
		}

		// The stand-in device never runs low on memory.
		public static Task<bool> HasReceivedMemoryWarningInLastSessionAsync()
		{
			AppCenter.Log("Crashes.HasReceivedMemoryWarningInLastSession False");
			return Task.FromResult(false);
		}
	}
}
