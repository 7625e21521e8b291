/*
 * Gives an entry's native control a white background with 10-pixel rounded corners on first
 * attach. A rectangle stroked in the element's background colour is assigned first, but the
 * following SetBackground replaces it. Only the rounded white shape stays.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using CRMApp.Droid.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CRMApp.CustomControls.Entry), typeof(NoLineEntryRenderer))]
namespace CRMApp.Droid.CustomRenderers
{
    class NoLineEntryRenderer : EntryRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            if (e.OldElement == null)
            {
                var native = Control;
                ShapeDrawable shapedrawable = new ShapeDrawable(new RectShape());
                shapedrawable.Paint.Color = e.NewElement.BackgroundColor.ToAndroid();
                shapedrawable.Paint.SetStyle(Paint.Style.Stroke);
                native.Background = shapedrawable;

                GradientDrawable shape = new GradientDrawable();
                shape.SetColor((int)Android.Graphics.Color.White);
                // No SetStroke call is made, so the shape has no border line, unlike the one in
                // the editor renderer.
                shape.SetCornerRadius(10);
                native.SetBackground(shape);
            }
        }
    }
}
