/*
 * Provides Android implementations of the app's media, speech and message services, registered
 * with the Xamarin.Forms dependency service. MediaService's pickers start a system chooser through
 * MainActivity.Instance and hand back the task of a TaskCompletionSource stored on that activity.
 * Each task finishes only when its source is completed, so the activity's result handling must
 * match request codes 9, 8 and MainActivity.PickImageId. The resize methods decode a byte array,
 * scale it keeping its aspect ratio and return JPEG bytes, or null on any error.
 * TextToSpeechImplementation speaks text once its engine is initialised, and ToastService shows a
 * styled Snackbar.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;

using CRMApp.CustomControls;

using Xamarin.Forms;
using Plugin.Permissions;
using Android.Graphics.Drawables;
using Plugin.Permissions.Abstractions;
using CRMApp.Interfaces;
using CRMApp.Droid.DependencyServices;
using System.IO;

[assembly: Xamarin.Forms.Dependency(typeof(MediaService))]
[assembly: Xamarin.Forms.Dependency(typeof(ToastService))]
[assembly: Xamarin.Forms.Dependency(typeof(TextToSpeechImplementation))]
namespace CRMApp.Droid.DependencyServices
{
    public class MediaService : IMediaService
    {
        /// <summary>
        /// Request codes passed with StartActivityForResult so the PDF and gallery results can be
        /// told apart.
        /// </summary>
        public const int Pick_PDF_Activity = 9;
        public const int OPENGALLERYCODE = 8;

        public async Task<string> PickPDF()
        {
            // Created before the chooser starts so the result has a source to complete; a new call
            // replaces any source still pending.
            MainActivity.Instance.PickPDFcompletionSource = new TaskCompletionSource<string>();

            try
            {
                Intent intent = new Intent(Intent.ActionGetContent);
                intent.AddCategory(Intent.CategoryOpenable);
                intent.SetType("application/pdf");

                //Limit the action intent to PDF file types only:
                String[] mimetypes = { "application/pdf" };

                //Since ACTION_GET_CONTENT is always unfiltered, filter by limiting the scope of the ACTION_ GET_CONTENT intent with setType and adding a list of allowable MIME-types with Intent.putExtra:
                intent.SetType(mimetypes.Length == 1 ? mimetypes[0] : "*/*");
                intent.PutExtra(Intent.ExtraMimeTypes, mimetypes);
                ((Activity)MainActivity.Instance).StartActivityForResult(Intent.CreateChooser(intent, "Select PDF"), Pick_PDF_Activity);
            }
            catch (Exception)
            {
                // If launching fails, the method returns null at once and the source made above is
                // left uncompleted.
                return null;
            }
            var PDFPath = await MainActivity.Instance.PickPDFcompletionSource.Task;
            return PDFPath;

        }
        /// <summary>
        /// Scales the image so its longer side equals the matching bound: height for portrait,
        /// width otherwise. The other side follows the aspect ratio. For a 3000×4000 image with
        /// height 600, the ratio is 4000/600≈6.67 and the width becomes 450, giving 450×600. The
        /// shorter side is not checked against its own bound, and the output is JPEG at quality 60.
        /// </summary>
        public byte[] ResizeImage(byte[] imageData, float width, float height)
        {
            try
            {
                BitmapFactory.Options options = new BitmapFactory.Options
                {
                    InPurgeable = true,
                };

                Bitmap originalImage = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length, options);
                float actheight = 0;
                float actwidth = 0;

                int originalHeight = originalImage.Height; int originalWidth = originalImage.Width;

                Bitmap updatedBitmap;
                if (originalHeight > originalWidth)
                {
                    actheight = height;
                    float ratio = originalHeight / height;
                    actwidth = originalWidth / ratio;
                }
                else
                {
                    actwidth = width;
                    float ratio = originalWidth / (width);
                    actheight = originalHeight / ratio;
                }
                updatedBitmap = Bitmap.CreateScaledBitmap(originalImage, (int)actwidth, (int)actheight, true);

                // CreateScaledBitmap can return the same instance when the size is unchanged, so
                // the original is recycled only when a new bitmap was made.
                if (updatedBitmap != originalImage)
                    originalImage.Recycle();
                using (MemoryStream ms = new MemoryStream())
                {
                    updatedBitmap.Compress(Bitmap.CompressFormat.Jpeg, 60, ms);
                    updatedBitmap.Recycle();
                    return ms.ToArray();
                }
            }
            catch (Exception ex)
            {

            }
            return null;

        }
        /// <summary>
        /// Caps height at 2240 when it is 2560 or more, and width at 1680 when it is 1920 or more.
        /// The smaller of the two ratios is then applied to both sides so the aspect ratio holds.
        /// For a 3000×4000 (width×height) photo the ratios are 2240/4000 and 1680/3000, both 0.56,
        /// so it becomes 1680×2240.
        /// </summary>
        public byte[] ResizeImageBasedOnMegaPixels(byte[] imageData)
        {
            try
            {
                BitmapFactory.Options options = new BitmapFactory.Options
                {
                    InPurgeable = true,
                };

                Bitmap originalImage = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length, options);

                float actheight = 0;
                float actwidth = 0;

                var height = originalImage.Height;
                var width = originalImage.Width;

               
               
                var imageQualityAdjstWDiffHeightDefaultWidth = 60;
                
                if (height >= 2560)
                {
                    actheight = 2240;
                }
                else
                {
                    actheight = height;
                }

                if(width>=1920)
                {
                    actwidth = 1680;
                }
                else
                {
                    actwidth = width;
                }

                float scale = Math.Min(actheight / height, actwidth / width);
                actheight = height * scale;
                actwidth = width * scale;

                // JPEG quality is picked from the original size, tiers checked in order with the
                // first match winning. The tiers, height by width, are 70 up to 2560×1920, 80 up
                // to 3264×2448, then 60, 40 and 30, with the default 60 for anything larger. The
                // 3000×4000 photo fails the first three tiers, its width exceeding 2800 in the
                // third, and gets 40.
                if (height <= 2560 && width <= 1920)
                {
                    imageQualityAdjstWDiffHeightDefaultWidth = 70;
                }
                else if (height <= 3264 && width<=2448)
                {
                    imageQualityAdjstWDiffHeightDefaultWidth = 80;
                }
                else if (height <= 4280 && width <= 2800)
                {
                    imageQualityAdjstWDiffHeightDefaultWidth = 60;
                }
                else if (height <= 4744 && width <= 3160)
                {
                    imageQualityAdjstWDiffHeightDefaultWidth = 40;
                }
                else if (height <= 5480 && width <= 3648)
                {
                    imageQualityAdjstWDiffHeightDefaultWidth = 30;
                }

               
                Bitmap updatedBitmap = Bitmap.CreateScaledBitmap(originalImage, (int)actwidth, (int)actheight, true);

                using (MemoryStream ms = new MemoryStream())
                {
                    updatedBitmap.Compress(Bitmap.CompressFormat.Jpeg, imageQualityAdjstWDiffHeightDefaultWidth, ms);

                    originalImage.Recycle();
                    updatedBitmap.Recycle();
                    return ms.ToArray();
                }
            }
            catch (Exception ex)
            {

            }
            return null;

        }

        /// <summary>
        /// Checks storage permission and asks for it when it is not granted, then opens a gallery
        /// chooser that allows several images, using request code 8. A denied permission or any
        /// exception completes the stored source with null, so the method returns null instead of
        /// waiting.
        /// </summary>
        public async Task<List<string>> TakeMultiImage()
        {
            MainActivity.Instance.PickMultiImages = new TaskCompletionSource<List<string>>();
            try
            {
                PermissionStatus status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
                if (status != PermissionStatus.Granted)
                {
                    await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Plugin.Permissions.Abstractions.Permission.Storage);

                    var results = await CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Storage);
                    status = results[Permission.Storage];
                }

                if (status == PermissionStatus.Granted)
                {
                    Intent intent = new Intent(Intent.ActionPick);
                    intent.SetType("image/*");
                    intent.PutExtra(Intent.ExtraAllowMultiple, true);
                    // SetAction replaces the ActionPick given to the constructor, so the intent is
                    // sent as ActionGetContent.
                    intent.SetAction(Intent.ActionGetContent);
                    ((Activity)MainActivity.Instance).StartActivityForResult(Intent.CreateChooser(intent, "Select photo"), OPENGALLERYCODE);
                }
                else
                {
                    MainActivity.Instance.PickMultiImages.TrySetResult(null);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                MainActivity.Instance.PickMultiImages.TrySetResult(null);
            }
            var multiImagePath = await MainActivity.Instance.PickMultiImages.Task;
            return multiImagePath;

        }

        /// <summary>
        /// Opens a chooser for PDF documents with MainActivity.PickImageId and returns, without
        /// awaiting, the task of a new stream source stored on MainActivity.
        /// </summary>
        public Task<Stream> GetImageStreamAsync()
        {
            Intent imageIntent = new Intent();
            imageIntent.SetType("application/pdf");
            imageIntent.SetAction(Intent.ActionGetContent);
            ((Activity)MainActivity.Instance).StartActivityForResult(
                Intent.CreateChooser(imageIntent, "Select File"), MainActivity.PickImageId);
            // Save Task Completion Source to
            // Main Activity and return a task
            MainActivity.Instance.PickImageTaskCompletionSource =
                new TaskCompletionSource<Stream>();
            return MainActivity.Instance.PickImageTaskCompletionSource.Task;
        }
    }

    /// <summary>
    /// Wraps a single Android TextToSpeech engine that is created on the first Speak call.
    /// </summary>
    public class TextToSpeechImplementation : Java.Lang.Object, CRMApp.Interfaces.ITextToSpeech, Android.Speech.Tts.TextToSpeech.IOnInitListener
    {
        Android.Speech.Tts.TextToSpeech speaker;
        /// <summary>
        /// Holds the latest text so OnInit can speak it once the engine, created asynchronously, is
        /// ready.
        /// </summary>
        string toSpeak;
        

        public void Speak(string text)
        {
            toSpeak = text;

            if (speaker == null)
            {
                speaker = new Android.Speech.Tts.TextToSpeech(Forms.Context, this);
            }
            else
            {
                // Flush mode drops anything still queued, so each call interrupts earlier speech.
                speaker.Speak(toSpeak, Android.Speech.Tts.QueueMode.Flush, null,null);
            }
        }

        public void OnInit(Android.Speech.Tts.OperationResult status)
        {
            // If initialisation does not succeed, the first text is never spoken.
            if (status.Equals(Android.Speech.Tts.OperationResult.Success))
            {
                speaker.Speak(toSpeak, Android.Speech.Tts.QueueMode.Flush, null, null);
            }
        }
    }

    public class ToastService : IToastMessage
    {
        public ToastService()
        {

        }

        /// <summary>
        /// Shows Message in a Snackbar on the current activity's content view. Only the exact
        /// string "Short" passes ToastLength.Short's integer value as the duration; any other value
        /// gives an indefinite bar. The text is white, size 15 and centred, and the exact message
        /// "Back Online" gets its own background colour.
        /// </summary>
        public void DisplayToast(string Message,string length)
        {
            Android.Support.Design.Widget.Snackbar snackBar;
            Activity activity = Forms.Context as Activity;
            Android.Views.View viewer = activity.FindViewById(Android.Resource.Id.Content);
            if (length == "Short")
            {
                snackBar = Android.Support.Design.Widget.Snackbar.Make(viewer, Message, (int)ToastLength.Short);
            }
            else
            {
                snackBar = Android.Support.Design.Widget.Snackbar.Make(viewer, Message, Android.Support.Design.Widget.Snackbar.LengthIndefinite);
            }

            var snackBarView = snackBar.View;
            // Finds the Snackbar's own message view by the design library's snackbar_text id so it
            // can be restyled.
            TextView snackBarTextView = (TextView)snackBarView.FindViewById(Resource.Id.snackbar_text);
            snackBarTextView.SetTextColor(Android.Graphics.Color.White);
            snackBarTextView.TextSize = 15;
            snackBarTextView.Gravity= GravityFlags.CenterHorizontal;
            if (Message != "Back Online")
            {
                snackBarView.SetBackgroundColor(Android.Graphics.Color.ParseColor("#404040"));
            }
            else
            {
                snackBarView.SetBackgroundColor(Android.Graphics.Color.ParseColor("#009900"));
            }
            
            snackBar.Show();
        }
    }
}
