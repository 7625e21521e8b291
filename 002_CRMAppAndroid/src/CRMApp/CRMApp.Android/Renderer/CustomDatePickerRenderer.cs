/*
 * Makes a bordered date picker's native control borderless and flush. It removes the background,
 * sets centred 14-unit text, and zeroes the margins and padding on both the renderer and its
 * control.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Views;
using CRMApp.CustomControls;
using CRMApp.Droid.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(BorderDatePicker), typeof(CustomDatePickerRenderer))]
namespace CRMApp.Droid.CustomRenderers
{
    class CustomDatePickerRenderer: DatePickerRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
        {
            base.OnElementChanged(e);
            Control.Background = null;
            Control.TextSize = 14;
            Control.TextAlignment = Android.Views.TextAlignment.Center;
            // The margins are built from a copy of the control's current layout parameters. The
            // same object is then assigned to both the renderer and the control.
            ViewGroup.MarginLayoutParams marginParams = new ViewGroup.MarginLayoutParams(Control.LayoutParameters);
            marginParams.SetMargins(0, 0, 0, 0);
            this.LayoutParameters = marginParams;
            this.Control.LayoutParameters = marginParams;
            this.Control.SetPadding(0, 0, 0, 0);
            this.SetPadding(0, 0, 0, 0);
        }
    }
}
