/*
 * Android implementations of four shared-code interfaces, which the assembly attributes register
 * with the Xamarin.Forms DependencyService. The services read the device's Android ID into
 * AppConstants.IMEI, finish the main activity, and run fingerprint sign-in, which moves to the
 * login page's fingerprint navigation on success. They also list paired Bluetooth devices and open
 * a serial socket to the one named in AppConstants.BTDevice. The fingerprint and Bluetooth
 * services each keep one live signal or socket between calls.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Bluetooth;
using Android.Provider;
using Android.Support.V4.Hardware.Fingerprint;
using Android.Support.V4.OS;
using Android.Widget;
using CRMApp.Droid.DependencyServices;
using CRMApp.Interfaces;
using CRMApp.UtilityComponents;
using CRMApp.Views;
using Xamarin.Forms;

[assembly: Dependency(typeof(AppInfo))]
[assembly: Dependency(typeof(AppService))]
[assembly: Dependency(typeof(FingerprintService))]
[assembly: Dependency(typeof(BluetoothService))]
namespace CRMApp.Droid.DependencyServices
{
    public class AppInfo : IAppInfo
    {
        public void GetDeviceInfo()
        {
            AppConstants.IMEI = Settings.Secure.GetString(Android.App.Application.Context.ContentResolver, Settings.Secure.AndroidId);
        }
    }

    public class AppService : IAppService
    {
        public void CloseApp()
        {
            MainActivity.Instance.Finish();
        }
    }

    public class FingerprintService : IFingerprint
    {
        /// <summary>
        /// Null until the first Authenticate; kept so a later Authenticate or CancelCipher can stop
        /// the listen in progress.
        /// </summary>
        CancellationSignal cancellation;

        public void Authenticate()
        {
            // Stops any earlier listen before starting a new one, so only one callback stays
            // active.
            CancelCipher();
            cancellation = new CancellationSignal();
            // Passes no crypto object and no handler; results go to the nested Callback.
            FingerprintManagerCompat.From(Forms.Context).Authenticate(null, 0, cancellation, new Callback(), null);
        }

        public void CancelCipher()
        {
            cancellation?.Cancel();
        }

        class Callback : FingerprintManagerCompat.AuthenticationCallback
        {
            public override void OnAuthenticationSucceeded(FingerprintManagerCompat.AuthenticationResult result)
            {
                // Navigation goes through BeginInvokeOnMainThread so it runs on the UI thread,
                // whatever thread raised the callback.
                Device.BeginInvokeOnMainThread(LoginNewPage.FPNavigate);
            }

            public override void OnAuthenticationFailed()
            {
                Toast.MakeText(Forms.Context, "Fingerprint not recognised, try again", ToastLength.Short).Show();
            }
        }
    }

    public class BluetoothService : IBluetooth
    {
        BluetoothSocket socket;

        public List<BluetoothDevices> getPairedDevices()
        {
            return BluetoothAdapter.DefaultAdapter.BondedDevices.Select(d => new BluetoothDevices { name = d.Name, address = d.Address }).ToList();
        }

        public async Task ConnectToPrinter()
        {
            // With no bonded device of the configured name, it returns without connecting and any
            // earlier socket stays open.
            var device = BluetoothAdapter.DefaultAdapter.BondedDevices.FirstOrDefault(d => d.Name == AppConstants.BTDevice);
            if (device == null)
                return;
            // Closes the earlier socket before replacing it.
            socket?.Close();
            // The standard Serial Port Profile service UUID.
            socket = device.CreateRfcommSocketToServiceRecord(Java.Util.UUID.FromString("00001101-0000-1000-8000-00805f9b34fb"));
            await socket.ConnectAsync();
        }
    }
}
