/*
 * Fills the area behind a GradientLayout's children with a linear gradient on Android. When the
 * forms element is first attached, OnElementChanged copies its colors and direction into the
 * renderer. DispatchDraw then converts those colors to ARGB ints and picks start and end points
 * from the current Width and Height for that direction. It paints the whole canvas with the
 * gradient before drawing the children on top.
 */
using System;
using Android.Content;
using Android.Graphics;
using CRMApp.CustomControls;

using CRMApp.Droid.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;


[assembly: ExportRenderer(typeof(GradientLayout), typeof(GradientLayoutRenderer))]

namespace CRMApp.Droid.CustomRenderers
{
    public class GradientLayoutRenderer : VisualElementRenderer<Xamarin.Forms.Grid>
    {
        /// <summary>
        /// Within this class these are assigned only in OnElementChanged, so they hold what the
        /// element had when it was attached.
        /// </summary>
        Xamarin.Forms.Color[] Colors { get; set; }
        GradientColorStackMode Mode { get; set; }

        public GradientLayoutRenderer(Context context) : base(context)
        {
        }

        protected override void DispatchDraw(Canvas canvas)
        {   
            int[] clrs = new int[this.Colors.Length];
            // Keeps the colors in the element's order, so the first color sits at the gradient's
            // start point.
            for (int i = 0, n = this.Colors.Length; i < n; i++)
            {
                clrs[i] = this.Colors[i].ToAndroid().ToArgb();
            }

            LinearGradient linearGradient;
            // The points are in pixels. For example, LeftToRight with a Width of 300 runs from
            // (0,0) to (300,0). The null positions argument spreads the colors evenly along that
            // line.
            switch (this.Mode)
            {
                case GradientColorStackMode.LeftToRight:
                // Sharing the LeftToRight branch means any unmatched mode still gets a horizontal
                // gradient.
                default:
                    linearGradient = new LinearGradient(0, 0, Width, 0, clrs, null, Shader.TileMode.Mirror);
                    break;
                case GradientColorStackMode.RightToLeft:
                    linearGradient = new LinearGradient(Width, 0, 0, 0, clrs, null, Shader.TileMode.Mirror);
                    break;
                case GradientColorStackMode.ToTop:
                    linearGradient = new LinearGradient(0, Height, 0, 0, clrs, null, Shader.TileMode.Mirror);
                    break;
                case GradientColorStackMode.ToBottom:
                    linearGradient = new LinearGradient(0, 0, 0, Height, clrs, null, Shader.TileMode.Mirror);
                    break;
                case GradientColorStackMode.TopLeftToBottomRight:
                    linearGradient = new LinearGradient(0, 0, Width, Height, clrs, null, Shader.TileMode.Mirror);
                    break;
                case GradientColorStackMode.BottomLeftToTopRight:
                    linearGradient = new LinearGradient(0, Height, Width, 0, clrs, null, Shader.TileMode.Clamp);
                    break;
                case GradientColorStackMode.TopRightToBottomLeft:
                    linearGradient = new LinearGradient(Width, 0, 0, Height, clrs, null, Shader.TileMode.Mirror);
                    break;
                case GradientColorStackMode.BottomRightToTopLeft:
                    linearGradient = new LinearGradient(Width, Height, 0, 0, clrs, null, Shader.TileMode.Mirror);
                    break;
            }
            // Dithering softens visible banding between close color steps.
            var paint = new Paint
            {
                Dither = true
            };
            paint.SetShader(linearGradient);
            canvas.DrawPaint(paint);
            // Called after the fill so the children are drawn over the gradient, not hidden by it.
            base.DispatchDraw(canvas);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Grid> e)
        {
            base.OnElementChanged(e);
            // Setup is skipped when an old element is being replaced or when no element is
            // attached.
            if (e.OldElement != null || this.Element == null)
            {
                return;
            }

            try
            {
                // The as-cast yields null for a plain Grid, which leaves Colors and Mode unset.
                var view = e.NewElement as GradientLayout;
                if (view != null)
                {
                    Colors = view.Colors;
                    Mode = view.Mode;
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}
