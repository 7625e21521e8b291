// Stand-in for Android (Android.App, Android.Content, Android.Content.PM, Android.OS, Android.Net, Android.Provider): contexts,
// the activity lifecycle, intents answered by the device (the host's Host.Photos), the content resolver, the installed package
// and the device id.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Xamarin.Forms.StandIn;

namespace Android.Content
{
	public class Context : Java.Lang.Object
	{
		public const string InputMethodService = "input_method";
		static readonly Resources SharedResources = new Resources();
		static readonly ContentResolver SharedResolver = new ContentResolver();
		static readonly InputMethodManager Ime = new InputMethodManager();
		// the app's package: the assembly of the activity the system started
		internal static System.Reflection.Assembly Package;

		public Resources Resources => SharedResources;
		public string PackageName => Package?.GetName().Name;
		public PackageManager PackageManager { get; } = new PackageManager();
		public ContentResolver ContentResolver => SharedResolver;
		/// <summary>
		/// Every name but input_method gives null here, unlike Android, which also returns its
		/// other system services.
		/// </summary>
		public Java.Lang.Object GetSystemService(string name) => name == InputMethodService ? Ime : null;
		public void StartActivity(Type type) => Android.App.Activity.Launch(type);
	}

	public class ContentResolver : Java.Lang.Object
	{
		/// <summary>
		/// Reads the URI's path as a local file, unlike Android, which resolves content URIs
		/// through their provider.
		/// </summary>
		public Stream OpenInputStream(Android.Net.Uri uri) => File.OpenRead(uri.Path);
	}

	public class Intent : Java.Lang.Object
	{
		public const string ActionGetContent = "android.intent.action.GET_CONTENT";
		public const string ActionPick = "android.intent.action.PICK";
		public const string ActionChooser = "android.intent.action.CHOOSER";
		public const string CategoryOpenable = "android.intent.category.OPENABLE";
		public const string ExtraMimeTypes = "android.intent.extra.MIME_TYPES";
		public const string ExtraAllowMultiple = "android.intent.extra.ALLOW_MULTIPLE";
		public const string ExtraIntent = "android.intent.extra.INTENT";
		public const string ExtraTitle = "android.intent.extra.TITLE";

		public Intent() { }
		public Intent(string action) { Action = action; }

		public string Action { get; private set; }
		public string Type { get; private set; }
		public Android.Net.Uri Data { get; set; }
		public ICollection<string> Categories { get; } = new HashSet<string>();
		public IDictionary<string, object> Extras { get; } = new Dictionary<string, object>();

		public Intent SetAction(string action) { Action = action; return this; }
		public Intent SetType(string type) { Type = type; return this; }
		public Intent AddCategory(string category) { Categories.Add(category); return this; }
		public Intent PutExtra(string name, string[] value) { Extras[name] = value; return this; }
		public Intent PutExtra(string name, bool value) { Extras[name] = value; return this; }
		public static Intent CreateChooser(Intent target, string title) =>
			new Intent(ActionChooser) { Extras = { [ExtraIntent] = target, [ExtraTitle] = title } };
	}
}

namespace Android.Content.PM
{
	public enum PackageInfoFlags { }

	public class PackageInfo : Java.Lang.Object
	{
		public string VersionName { get; internal set; }
	}

	public class PackageManager : Java.Lang.Object
	{
		// An installed package is an assembly loaded here; its version name is the assembly's version (the csproj's <Version>).
		public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
		{
			// An unknown name throws InvalidOperationException from First here, unlike Android,
			// which throws PackageManager.NameNotFoundException.
			var package = AppDomain.CurrentDomain.GetAssemblies().First(a => a.GetName().Name == packageName);
			return new PackageInfo { VersionName = package.GetCustomAttributes(false).OfType<System.Reflection.AssemblyInformationalVersionAttribute>().FirstOrDefault()?.InformationalVersion.Split('+')[0] };
		}
	}
}

namespace Android.Content.Res
{
	public class Resources : Java.Lang.Object
	{
		// The first commit carries no drawable files, so every drawable id stands for a blank 48x48 image.
		public Android.Graphics.Drawables.Drawable GetDrawable(int id) =>
			new Android.Graphics.Drawables.BitmapDrawable(this, new Android.Graphics.Bitmap(new SkiaSharp.SKBitmap(48, 48)));
	}
}

namespace Android.Net
{
	public sealed class Uri : Java.Lang.Object
	{
		readonly System.Uri _uri;
		Uri(System.Uri uri) { _uri = uri; }
		public static Uri Parse(string uriString) => new Uri(new System.Uri(uriString));
		public string Path => _uri.IsFile ? _uri.LocalPath : _uri.AbsolutePath;
	}
}

namespace Android.OS
{
	public class Bundle : Java.Lang.Object { }
	public interface IBinder { }
	public class Binder : Java.Lang.Object, IBinder { }
	public class Handler : Java.Lang.Object { }

	public enum BuildVersionCodes { P = 28 }

	public static class Build
	{
		public static class VERSION
		{
			/// <summary>
			/// Always reports API 28, unlike Android, which gives the running device's level.
			/// </summary>
			public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
		}
	}
}

namespace Android.Provider
{
	public static class Settings
	{
		public static class Secure
		{
			public const string AndroidId = "android_id";

			// ANDROID_ID: 64 bits in hex, stable for this device (derived from the machine's identity).
			public static string GetString(ContentResolver resolver, string name)
			{
				if (name != AndroidId) return null;
				var id = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
				return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(id)), 0, 8).ToLowerInvariant();
			}
		}
	}
}

namespace Android.App
{
	public enum Result { Canceled = 0, Ok = -1 }

	public class Application : Context
	{
		public static Context Context { get; } = new Application();
	}

	public class Window : Java.Lang.Object
	{
		internal Window(Activity activity)
		{
			var decor = new ViewGroup(activity);
			decor.AddView(new ViewGroup(activity) { Id = Android.Resource.Id.Content });
			DecorView = decor;
		}

		public View DecorView { get; }
		internal readonly IBinder Token = new Binder();
	}

	public class Activity : Context
	{
		public Activity() { Window = new Window(this); }

		public Window Window { get; }
		public View CurrentFocus { get; internal set; }
		public bool IsFinishing { get; private set; }

		public View FindViewById(int id) => Window.DecorView.FindViewById(id);

		protected virtual void OnCreate(Bundle savedInstanceState) { }
		protected virtual void OnStart() { }
		protected virtual void OnResume() { }
		protected virtual void OnPause() { }
		protected virtual void OnStop() { }
		protected virtual void OnDestroy() { }
		protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }

		// The system starts an activity: create, start, resume (on the calling thread, which should be the main loop).
		internal static void Launch(Type type)
		{
			Package = type.Assembly;
			var activity = (Activity)Activator.CreateInstance(type);
			activity.OnCreate(null);
			activity.OnStart();
			activity.OnResume();
		}

		public void Finish()
		{
			if (IsFinishing) return;
			IsFinishing = true;
			// The lifecycle callbacks run at once on the calling thread here, unlike Android,
			// which runs them later from the main loop.
			OnPause();
			OnStop();
			OnDestroy();
		}

		// The device's picker/chooser answers with the next file the host queued (Host.Photos); none queued = the user backed out.
		public void StartActivityForResult(Intent intent, int requestCode) => Dispatch.Post(() =>
		{
			string file;
			lock (Host.Photos) file = Host.Photos.Count > 0 ? Host.Photos.Dequeue() : null;
			var data = file == null ? null : new Intent { Data = Android.Net.Uri.Parse(new System.Uri(Path.GetFullPath(file)).AbsoluteUri) };
			OnActivityResult(requestCode, file == null ? Result.Canceled : Result.Ok, data);
		});
	}
}
