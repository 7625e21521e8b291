/*
 * Android entry activity: it starts Xamarin.Forms, records the app version name in AppConstants
 * and loads the shared App. Before a picker activity starts, one of the TaskCompletionSource
 * fields is set; OnActivityResult then completes that source according to the request code.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using CRMApp.Droid.DependencyServices;
using CRMApp.UtilityComponents;
using Prism;
using Prism.Ioc;

namespace CRMApp.Droid
{
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        /// <summary>
        /// Set in OnCreate, so it holds the most recently created activity.
        /// </summary>
        public static MainActivity Instance;
        public static readonly int PickImageId = 1000;
        public TaskCompletionSource<string> PickPDFcompletionSource;
        public TaskCompletionSource<List<string>> PickMultiImages;
        public TaskCompletionSource<Stream> PickImageTaskCompletionSource;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            Instance = this;
            base.OnCreate(savedInstanceState);
            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
            AppConstants.AppVerName = PackageManager.GetPackageInfo(PackageName, 0).VersionName;
            LoadApplication(new App(new AndroidInitializer()));
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // A cancelled or failed pick gives a null URI, so each waiting caller still gets a
            // result: a null path, an empty list or a null stream.
            var uri = resultCode == Result.Ok ? data?.Data : null;
            // TrySetResult ignores a source that is already completed, and ?. skips one that was
            // never set. The stream opened for PickImageId is handed to whoever awaits it.
            if (requestCode == MediaService.Pick_PDF_Activity)
                PickPDFcompletionSource?.TrySetResult(uri?.Path);
            else if (requestCode == MediaService.OPENGALLERYCODE)
                PickMultiImages?.TrySetResult(uri == null ? new List<string>() : new List<string> { uri.Path });
            else if (requestCode == PickImageId)
                PickImageTaskCompletionSource?.TrySetResult(uri == null ? null : ContentResolver.OpenInputStream(uri));
        }
    }

    public class AndroidInitializer : IPlatformInitializer
    {
        /// <summary>
        /// Registers nothing specific to the platform.
        /// </summary>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
        }
    }
}
