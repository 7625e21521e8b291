/*
 * Draws an image clipped to a circle and then strokes a white ring around it. OnElementChanged
 * switches the view to a software layer on old Android releases, only when an element is first
 * attached. DrawChild does the clipping and the border on every draw pass. If anything in that
 * pass throws, the exception is swallowed and the child is drawn again by the base renderer with
 * no clip and no border.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using CRMApp.CustomControls;
using CRMApp.Droid.CustomRenderers;
using Java.Lang;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;


[assembly: ExportRenderer(typeof(CircleImage), typeof(CircleImageRenderer))]

namespace CRMApp.Droid.CustomRenderers
{
    class CircleImageRenderer : ImageRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Image> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement == null)
            {
                // Canvas.ClipPath is not supported on hardware-accelerated canvases below API 18,
                // so those devices render this view in software.
                if ((int)Android.OS.Build.VERSION.SdkInt < 18)
                    SetLayerType(LayerType.Software, null);
            }
        }
        protected override bool DrawChild(Canvas canvas, Android.Views.View child, long drawingTime)
        {
            try
            {
                // This is integer math. For a 100x80 view, Min gives 80, which halves to 40, and
                // taking away half the stroke leaves a radius of 35, centred at (50, 40).
                var radius = System.Math.Min(Width, Height) / 2;
                var strokeWidth = 10;
                radius -= strokeWidth / 2;

                //Create path to clip
                var path = new Path();
                path.AddCircle((float)(Width / 2), (float)(Height / 2), (float)(radius), Android.Graphics.Path.Direction.Ccw);
                canvas.Save();
                canvas.ClipPath(path);

                //Native canvas call
                var result = base.DrawChild(canvas, child, drawingTime);

                canvas.Restore();

                //Create another path for borders
                path = new Path();
                path.AddCircle((float)(Width / 2), (float)(Height / 2), (float)(radius), Android.Graphics.Path.Direction.Ccw);
                var paint = new Paint();
                paint.AntiAlias = true;
                paint.StrokeWidth = 5;
                paint.SetStyle(Android.Graphics.Paint.Style.Stroke);
                paint.Color = Android.Graphics.Color.White; 
                canvas.DrawPath(path, paint);
                paint.Dispose();
                path.Dispose();

                return result;
            }
            catch (System.Exception ex)
            {
                var message = ex.Message;
            }

            return base.DrawChild(canvas, child, drawingTime);
        }
    }
}
