/*
 * Underlines the text of the native TextView when the renderer first gets a label.
 */
using Android.Graphics;
using CRMApp.Droid.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CRMApp.CustomControls.Label), typeof(UnderlineLabelRenderer))]
namespace CRMApp.Droid.CustomRenderers
{
    public class UnderlineLabelRenderer : LabelRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement == null)
            {
                var native = Control as Android.Widget.TextView;
                // Assignment replaces any paint flags already set, so only UnderlineText remains.
                native.PaintFlags = PaintFlags.UnderlineText;
            }
        }
    }
}
