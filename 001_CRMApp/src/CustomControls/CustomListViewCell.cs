/*
 * ViewCell with one bindable color for its selected state, defaulting to Color.Default; the class
 * stores the value but draws nothing itself.
 */
using Xamarin.Forms;

namespace CRMApp.CustomControls
{
    public class CustomListViewCell : ViewCell
    {
        public static readonly BindableProperty SelectedBackgroundColorProperty =
            BindableProperty.Create(nameof(SelectedBackgroundColor), typeof(Color), typeof(CustomListViewCell), Color.Default);

        public Color SelectedBackgroundColor
        {
            get { return (Color)GetValue(SelectedBackgroundColorProperty); }
            set { SetValue(SelectedBackgroundColorProperty, value); }
        }
    }
}
