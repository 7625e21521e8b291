/*
 * Tints the native entry's existing background with the colour #0099cc when the renderer first
 * gets an element. SrcAtop makes only the background's opaque pixels take the colour.
 */
using Android.Content;
using Android.Graphics;
using CRMApp.Droid.CustomRenderers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CRMApp.CustomControls.Entry), typeof(CustomEntryRenderer))]

namespace CRMApp.Droid.CustomRenderers
{
    class CustomEntryRenderer : EntryRenderer
    {
        public CustomEntryRenderer()
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            if (e.OldElement == null)
            {
                var native = Control;
                Control.Background.SetColorFilter(Android.Graphics.Color.ParseColor("#0099cc"), PorterDuff.Mode.SrcAtop);
            }
        }
    }
}
