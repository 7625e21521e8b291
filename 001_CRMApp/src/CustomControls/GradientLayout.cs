/*
 * Grid carrying gradient settings: a comma-separated ColorsList parsed into Colors, and a Mode
 * giving the direction, which defaults to LeftToRight.
 */
using System.Linq;
using Xamarin.Forms;

namespace CRMApp.CustomControls
{
    public class GradientLayout : Grid
    {
        /// <summary>
        /// On each change the text is split on commas, trimmed and parsed as hex, so "#FF0000,
        /// #0000FF" becomes two colors; a null value sets Colors to null.
        /// </summary>
        public static readonly BindableProperty ColorsListProperty =
            BindableProperty.Create(nameof(ColorsList), typeof(string), typeof(GradientLayout), null,
                propertyChanged: (b, o, n) => ((GradientLayout)b).Colors = ((string)n)?.Split(',').Select(c => Color.FromHex(c.Trim())).ToArray());

        public static readonly BindableProperty ModeProperty =
            BindableProperty.Create(nameof(Mode), typeof(GradientColorStackMode), typeof(GradientLayout), GradientColorStackMode.LeftToRight);

        /// <summary>
        /// Setting Colors directly does not update ColorsList.
        /// </summary>
        public Color[] Colors { get; set; } = new Color[0];

        public string ColorsList
        {
            get { return (string)GetValue(ColorsListProperty); }
            set { SetValue(ColorsListProperty, value); }
        }

        public GradientColorStackMode Mode
        {
            get { return (GradientColorStackMode)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }
    }

    public enum GradientColorStackMode
    {
        LeftToRight,
        RightToLeft,
        ToTop,
        ToBottom,
        TopLeftToBottomRight,
        BottomLeftToTopRight,
        TopRightToBottomLeft,
        BottomRightToTopLeft,
        /// <summary>
        /// These aliases share values with diagonal members: ToBottomRight equals
        /// TopLeftToBottomRight (4), and ToTopRight equals BottomLeftToTopRight (5).
        /// </summary>
        ToBottomRight = TopLeftToBottomRight,
        ToTopRight = BottomLeftToTopRight
    }
}
