/*
 * Picker that adds a bindable Image property, which defaults to an empty string, plus plain
 * border, mandatory, header and required-color settings.
 */
using Xamarin.Forms;

namespace CRMApp.CustomControls
{
    public class BorderPicker : Picker
    {
        public static readonly BindableProperty ImageProperty =
            BindableProperty.Create(nameof(Image), typeof(string), typeof(BorderPicker), string.Empty);

        public string Image
        {
            get { return (string)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }

        /// <summary>
        /// These are plain properties, not bindable ones, so XAML can set them but a binding cannot
        /// target them.
        /// </summary>
        public Color BorderColor { get; set; }
        public bool IsMandatory { get; set; }
        public string Header { get; set; }
        public Color RequiredColor { get; set; }
    }
}
