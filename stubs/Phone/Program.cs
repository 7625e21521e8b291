// Stand-in for the phone: starts MainActivity as Android would and lets a user drive the app with typed commands.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using CRMApp.Droid;
using CRMApp.UtilityComponents;
using Xamarin.Forms.StandIn;

namespace CRMApp.Phone
{
	public static class Program
	{
		public static TimeSpan Quiet = TimeSpan.FromMilliseconds(700);

		// Turns the phone on: main loop, properties file, backend address, then MainActivity.
		public static MainLoop Start(string server, string dataDir)
		{
			var loop = new MainLoop();
			Host.Loop = loop;
			Directory.CreateDirectory(dataDir);
			Host.PropertiesFile = Path.Combine(dataDir, "properties.json");
			AppConstants.BaseAWSURL = server.EndsWith("/") ? server : server + "/";
			loop.Post(_ => new Android.Content.Context().StartActivity(typeof(MainActivity)), null);
			loop.RunUntilIdle(Quiet);
			return loop;
		}

		public static int Main(string[] args)
		{
			string server = "http://127.0.0.1:5080/", data = "phone-data";
			for (int i = 0; i + 1 < args.Length; i++)
			{
				if (args[i] == "--server") server = args[++i];
				else if (args[i] == "--data") data = args[++i];
			}
			var lines = new BlockingCollection<string>();
			new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();
			int logged = 0;
			void Show()
			{
				lock (Host.Log) { foreach (var l in Host.Log.Skip(logged)) Console.WriteLine($"  log: {l}"); logged = Host.Log.Count; }
				Console.Write(Screen.Render());
			}
			var loop = Start(server, data);
			Show();
			while (MainActivity.Instance?.IsFinishing != true)
			{
				string line = null;
				loop.RunUntil(() => lines.TryTake(out line) || lines.IsCompleted, TimeSpan.FromDays(1));
				if (line == null || line.Trim() == "quit") break;
				Console.WriteLine($"> {line}");
				try { Screen.Do(line); }
				catch (Exception e) { Console.WriteLine($"  ! {e.Message}"); }
				loop.RunUntilIdle(Quiet);
				Show();
			}
			Host.SaveProperties();
			return 0;
		}
	}
}
