/*
 * Subclasses of standard controls that add either nothing or only extra settings; XfxEntry maps
 * two alias properties onto the Entry's own placeholder values.
 */
using Xamarin.Forms;

namespace CRMApp.CustomControls
{
    public class XfxEntry : Entry
    {
        /// <summary>
        /// Alias over PlaceholderColor, so setting either name changes the same value.
        /// </summary>
        public Color PlaceholderTextColor { get => PlaceholderColor; set => PlaceholderColor = value; }
        public string PlaceholderText { get => Placeholder; set => Placeholder = value; }
        public Color EntryBgColor { get; set; }
        public Thickness BorderPadding { get; set; }
        public bool IsMandatory { get; set; }
        public string Header { get; set; }
        public Color RequiredColor { get; set; }
    }

    /// <summary>
    /// Empty subclasses that give distinct types while leaving the base behavior unchanged.
    /// </summary>
    public class BorderDatePicker : DatePicker
    {
    }

    public class BorderEditor : Editor
    {
    }

    public class NoLineEditor : Editor
    {
    }

    public class UnderlineLabel : Label
    {
    }

    public class CircleImage : Image
    {
    }
}
