// Stand-in for Android (Java interop base types of Mono.Android) and for the Android namespaces the head only imports.
using System;
using System.Threading;
using Xamarin.Forms.StandIn;

namespace Java.Lang
{
	public class Object : IDisposable
	{
		public void Dispose() => Dispose(true);
		protected virtual void Dispose(bool disposing) { }
	}

	public interface ICharSequence { }
}

namespace Java.Util
{
	public sealed class UUID : Java.Lang.Object
	{
		readonly Guid _value;
		UUID(Guid value) { _value = value; }
		public static UUID FromString(string name) => new UUID(Guid.Parse(name));
		public override string ToString() => _value.ToString();
	}
}

namespace Android
{
	public sealed class Resource
	{
		public sealed class Id
		{
			public const int Content = 0x01020002;
		}
	}

	// the device's main thread (Host.Loop) and its log
	static class Dispatch
	{
		public static void Post(Action action)
		{
			var loop = Host.Loop;
			if (loop != null) loop.Post(_ => action(), null);
			else ThreadPool.QueueUserWorkItem(_ => action());
		}

		public static void Log(string line)
		{
			lock (Host.Log) Host.Log.Add(line);
		}
	}
}

// namespaces the head imports without calling anything in them
namespace Android.Renderscripts { public class ScriptGroup { } }
namespace Android.Text.Method { class Imported { } }
namespace Android.Runtime { class Imported { } }
namespace Android.Util { class Imported { } }
