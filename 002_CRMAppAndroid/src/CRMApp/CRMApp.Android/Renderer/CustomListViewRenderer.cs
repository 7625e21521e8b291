/*
 * Replaces the renderer for the Forms ListView type and hides the native vertical scroll bar once
 * the native list exists.
 */
using Android.Content;
using CRMApp.CustomControls;
using CRMApp.Droid.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using static Xamarin.Forms.Platform.Android.Platform;

[assembly: ExportRenderer(typeof(ListView), typeof(CustomListViewRenderer))]

namespace CRMApp.Droid.CustomRenderers
{
    public class CustomListViewRenderer : ListViewRenderer
    {
        Context _context;

        public CustomListViewRenderer(Context context) : base(context)
        {
            _context = context;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<ListView> e)
        {
            base.OnElementChanged(e);

            // The native list may not exist yet, so this check avoids a null dereference.
            if (Control != null)
            {
                Control.VerticalScrollBarEnabled = false;
            }       

        }
    }
}
