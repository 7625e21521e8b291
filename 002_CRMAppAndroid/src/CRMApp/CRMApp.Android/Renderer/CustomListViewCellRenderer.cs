/*
 * Paints a list cell in its selected-background colour while it is selected and restores its
 * original background afterwards. GetCellCore builds the native view, resets the selection flag
 * and keeps the view's initial background. OnCellPropertyChanged then flips that flag on each
 * IsSelected change and applies either the colour or the saved drawable.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using CRMApp.CustomControls;
using CRMApp.Droid.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform;
using Xamarin.Forms.Platform.Android;
using static Xamarin.Forms.Platform.Android.Platform;

[assembly: ExportRenderer(typeof(CustomListViewCell), typeof(CustomListViewCellRenderer))]
namespace CRMApp.Droid.CustomRenderers
{
    public class CustomListViewCellRenderer : ViewCellRenderer
    {
        Android.Views.View _cellCore;
        Android.Graphics.Drawables.Drawable _unselectedBackground;
        bool _selected;

        protected override Android.Views.View GetCellCore(Cell item, Android.Views.View convertView, ViewGroup parent, Context context)
        {
            _cellCore = base.GetCellCore(item, convertView, parent, context);

            _selected = false;
            _unselectedBackground = _cellCore.Background;

            return _cellCore;
        }

        protected override void OnCellPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            base.OnCellPropertyChanged(sender, args);

            if (args.PropertyName == "IsSelected")
            {

                // The flag is toggled rather than read from the cell. It therefore matches the
                // cell only while IsSelected notifications alternate, starting from unselected.
                _selected = !_selected;

                if (_selected)
                {
                    var myCell = sender as CustomListViewCell;
                    _cellCore.SetBackgroundColor(myCell.SelectedBackgroundColor.ToAndroid());
                }
                else
                    _cellCore.SetBackground(_unselectedBackground);
            }
        }
    }
}
