/*
 * Styles the native control of a no-line editor with centred 13-unit text and a background
 * drawable.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.Text;
using Android.Util;
using CRMApp.CustomControls;
using CRMApp.Droid.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Views;
using Color = Xamarin.Forms.Color;
using Xamarin.Essentials;


[assembly: ExportRenderer(typeof(NoLineEditor), typeof(CustomEditorRenderer))]
namespace CRMApp.Droid.CustomRenderers
{
    class CustomEditorRenderer : EditorRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);
            Control.TextSize = 13;
            Control.TextAlignment = Android.Views.TextAlignment.Center;
            // A black stroked rectangle is assigned first, but SetBackground below replaces it.
            // The visible background is therefore the white rounded shape with a light-gray
            // border.
            var gd = new ShapeDrawable(new RectShape());
            gd.Paint.Color = Color.Black.ToAndroid();
            gd.Paint.SetStyle(Paint.Style.Stroke);
            Control.Background = gd;

            GradientDrawable shape = new GradientDrawable();
            shape.SetColor((int)Android.Graphics.Color.White);
            // The corner radius and the stroke width are both in pixels, not density-independent
            // units.
            shape.SetCornerRadius(10);
            shape.SetStroke(2, Android.Graphics.Color.LightGray);
            Control.SetBackground(shape);
            Control.TextSize = 13;
        }
    }
}
