// Stand-in for Android's generated Resources/Resource.designer.cs: the resource ids the head uses.
namespace CRMApp.Droid
{
    public partial class Resource
    {
        public static class Drawable
        {
            public const int commonselector = 0x7f020000;
            public const int dropdown = 0x7f020001;
            public const int LogInBackImg = 0x7f020002;
            public const int pwd = 0x7f020003;
            public const int rounded_shape = 0x7f020004;
            public const int User = 0x7f020005;
        }

        public static class Id
        {
            public const int snackbar_text = global::Android.Support.Design.Resource.Id.snackbar_text;
        }
    }
}
