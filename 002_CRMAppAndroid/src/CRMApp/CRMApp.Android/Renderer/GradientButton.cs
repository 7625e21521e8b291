/*
 * An effect registered as Gradient.GradientButton. Attaching it sets the control's background to
 * the rounded_shape drawable, and detaching leaves that background in place.
 */
using CRMApp.Droid.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Support.V4.Content;
using Android.Util;


[assembly: ResolutionGroupName("Gradient")]
[assembly: ExportEffect(typeof(GradientButton), nameof(GradientButton))]
namespace CRMApp.Droid.CustomRenderers
{
    public class GradientButton : PlatformEffect
    {
        protected override void OnAttached()
        {
            Control.SetBackground(ContextCompat.GetDrawable(Android.App.Application.Context, Resource.Drawable.rounded_shape));
        }

        protected override void OnDetached()
        {
        }
    }
}
