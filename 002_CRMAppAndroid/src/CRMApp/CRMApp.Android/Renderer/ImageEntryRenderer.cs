/*
 * Renders ImageEntry controls on Android by putting a drawable, found by the resource name in
 * Image, to the left or right of the native edit text. Any other alignment adds no drawable.
 * GetDrawable scales the drawable from the element's ImageWidth and ImageHeight. The drawable sits
 * 15 pixels from the text, and the underline is tinted with LineColor.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using CRMApp.CustomControls;
using CRMApp.Droid.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Support.V4.Content;

[assembly: ExportRenderer(typeof(ImageEntry), typeof(ImageEntryRenderer))]
namespace CRMApp.Droid.CustomRenderers
{
    public class ImageEntryRenderer : EntryRenderer
    {
        ImageEntry element;
        public ImageEntryRenderer(Context context) : base(context)
        {
        }
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Entry> e)
        {
            base.OnElementChanged(e);

            // Only a fresh attachment to a non-null element is configured; reuse or detachment
            // returns early.
            if (e.OldElement != null || e.NewElement == null)
            {
                return;
            }
            
            element = (ImageEntry)Element;
            var nativeEditText = (FormsEditText)Control;

            if (!string.IsNullOrEmpty(element.Image))
            {
                switch (element.ImageAlignment)
                {
                    case ImageAlignment.Left:
                        nativeEditText.SetCompoundDrawablesWithIntrinsicBounds(GetDrawable(element.Image), null, null, null);
                        break;
                    case ImageAlignment.Right:
                        nativeEditText.SetCompoundDrawablesWithIntrinsicBounds(null, null, GetDrawable(element.Image), null);
                        break;
                    default:
                        break;
                }
            }

            nativeEditText.CompoundDrawablePadding = 15;
            Control.Background.SetColorFilter(element.LineColor.ToAndroid(), PorterDuff.Mode.SrcAtop);
        }
        private BitmapDrawable GetDrawable(string imageEntryImage)
        {
            // Reflects over Resource.Drawable for a field with exactly this name; the resource
            // must exist and be a bitmap for this lookup and the cast below to succeed.
            var resImage = (int)typeof(Resource.Drawable).GetField(imageEntryImage).GetValue(null);
            var val = ContextCompat.GetDrawable(Context, resImage);
            var imagebitmap = ((BitmapDrawable)val).Bitmap;
            var imageWidth = element.ImageWidth;
            var imageHeight = element.ImageHeight;
            // On API 28 and up the size is halved here and doubled below, giving about the
            // declared size, while older levels get double. An ImageWidth of 20 becomes 20 or 40,
            // and an odd 25 becomes 24 through integer division.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 28)
            {
                imageWidth = imageWidth / 2;
                imageHeight = imageHeight / 2;
            }
            return new BitmapDrawable(Resources, Bitmap.CreateScaledBitmap(imagebitmap, imageWidth * 2, imageHeight * 2, true));
        }
    }
}
