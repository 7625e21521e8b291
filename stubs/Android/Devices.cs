// Stand-in for Android (Android.Speech.Tts, Android.Bluetooth) and the support libraries (Android.Support.V4.Content.ContextCompat,
// Android.Support.V4.Hardware.Fingerprint, Android.Support.Design.Widget.Snackbar): speech and snackbars go to Host.Log, the
// fingerprint sensor reads Host.Fingerprints, Bluetooth holds the devices paired with this phone.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Xamarin.Forms.StandIn;

namespace Android.Speech.Tts
{
	public enum OperationResult { Error = -1, Success = 0 }
	public enum QueueMode { Flush, Add }

	public class TextToSpeech : Java.Lang.Object
	{
		public interface IOnInitListener
		{
			void OnInit(OperationResult status);
		}

		// the engine binds asynchronously, then reports to the listener on the main thread
		public TextToSpeech(Context context, IOnInitListener listener) => Dispatch.Post(() => listener.OnInit(OperationResult.Success));

		public OperationResult Speak(string text, QueueMode queueMode, Bundle @params, string utteranceId)
		{
			Dispatch.Log("[speech] " + text);
			return OperationResult.Success;
		}
	}
}

namespace Android.Bluetooth
{
	public class BluetoothAdapter : Java.Lang.Object
	{
		public static BluetoothAdapter DefaultAdapter { get; } = new BluetoothAdapter();
		// the devices paired with this phone (the phone's `pair NAME ADDRESS` adds one)
		public ICollection<BluetoothDevice> BondedDevices { get; } = new List<BluetoothDevice>();
	}

	public class BluetoothDevice : Java.Lang.Object
	{
		public BluetoothDevice(string name, string address) { Name = name; Address = address; }
		public string Name { get; }
		public string Address { get; }
		/// <summary>
		/// The UUID is ignored here, unlike Android, which connects to the service registered under
		/// it.
		/// </summary>
		public BluetoothSocket CreateRfcommSocketToServiceRecord(Java.Util.UUID uuid) => new BluetoothSocket(this);
	}

	public class BluetoothSocket : Java.Lang.Object
	{
		internal BluetoothSocket(BluetoothDevice device) { RemoteDevice = device; }
		public BluetoothDevice RemoteDevice { get; }
		public bool IsConnected { get; private set; }

		public Task ConnectAsync()
		{
			// Connecting only checks that the device is still bonded and finishes at once, unlike
			// Android, which opens a radio link and can fail for an unreachable device.
			if (!BluetoothAdapter.DefaultAdapter.BondedDevices.Contains(RemoteDevice))
				throw new System.IO.IOException("read failed, socket might closed or timeout");
			IsConnected = true;
			return Task.CompletedTask;
		}

		public void Close() => IsConnected = false;
	}
}

namespace Android.Support.V4.Content
{
	public static class ContextCompat
	{
		public static Android.Graphics.Drawables.Drawable GetDrawable(Context context, int id) => context.Resources.GetDrawable(id);
	}
}

namespace Android.Support.V4.OS
{
	public class CancellationSignal : Java.Lang.Object
	{
		public bool IsCanceled { get; private set; }
		public void Cancel() => IsCanceled = true;
	}
}

namespace Android.Support.V4.Hardware.Fingerprint
{
	using Android.Support.V4.OS;

	public class FingerprintManagerCompat : Java.Lang.Object
	{
		public static FingerprintManagerCompat From(Context context) => new FingerprintManagerCompat();

		// The sensor listens until cancelled; each finger the host puts on it (Host.Fingerprints) is recognised or not.
		public void Authenticate(CryptoObject crypto, int flags, CancellationSignal cancel, AuthenticationCallback callback, Android.OS.Handler handler) =>
			Xamarin.Forms.Device.StartTimer(TimeSpan.FromMilliseconds(100), () =>
			{
				if (cancel.IsCanceled) return false;
				bool? finger = null;
				lock (Host.Fingerprints) if (Host.Fingerprints.Count > 0) finger = Host.Fingerprints.Dequeue();
				if (finger == true) { callback.OnAuthenticationSucceeded(new AuthenticationResult()); return false; }
				if (finger == false) callback.OnAuthenticationFailed();
				return true;
			});

		public class CryptoObject : Java.Lang.Object { }

		public class AuthenticationResult : Java.Lang.Object { }

		public abstract class AuthenticationCallback : Java.Lang.Object
		{
			public virtual void OnAuthenticationSucceeded(AuthenticationResult result) { }
			public virtual void OnAuthenticationFailed() { }
		}
	}
}

namespace Android.Support.Design
{
	public sealed class Resource
	{
		public sealed class Id
		{
			public const int snackbar_text = 0x7f0b0090;
		}
	}
}

namespace Android.Support.Design.Widget
{
	public class Snackbar : Java.Lang.Object
	{
		public const int LengthIndefinite = -2, LengthShort = -1, LengthLong = 0;
		readonly TextView _text;

		Snackbar(View parent, string text, int duration)
		{
			var layout = new ViewGroup(parent.Context);
			layout.AddView(_text = new TextView(parent.Context) { Id = Resource.Id.snackbar_text, Text = text });
			View = layout;
		}

		public View View { get; }

		public static Snackbar Make(View view, string text, int duration) => new Snackbar(view, text, duration);
		public void Show() => Dispatch.Log("[toast] " + _text.Text);
	}
}
