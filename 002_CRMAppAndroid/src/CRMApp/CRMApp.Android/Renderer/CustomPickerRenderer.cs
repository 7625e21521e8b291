/*
 * Gives a bordered picker's native control centred 14-unit text, a 40-pixel height and the
 * commonselector drawable as its background. It also keeps a typed reference to the BorderPicker
 * element.
 */
using CRMApp.CustomControls;
using CRMApp.Droid.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Support.V4.Content;
using Android.Views;
using Android.Graphics;

[assembly: ExportRenderer(typeof(BorderPicker), typeof(CustomPickerRenderer))]
namespace CRMApp.Droid.CustomRenderers
{
    public class CustomPickerRenderer: PickerRenderer
    {
        BorderPicker element;

        public CustomPickerRenderer()
        {

        }
        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);
            Control.TextSize = 14;
            Control.TextAlignment = Android.Views.TextAlignment.Center;
            base.OnElementChanged(e);
            // A direct cast, so it throws if the bound element is not a BorderPicker.
            element = ((BorderPicker)this.Element);
            Control.SetHeight(40);
            Control.SetBackground(ContextCompat.GetDrawable(Android.App.Application.Context, Resource.Drawable.commonselector));
        }
    }

}
