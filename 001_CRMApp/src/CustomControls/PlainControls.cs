using Xamarin.Forms;

namespace CRMApp.CustomControls
{
    public class XfxEntry : Entry
    {
    }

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
