/*
 * Code-behind for a Xamarin.Forms page built from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CRMApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PickerSearchPage : ContentPage
	{
		public PickerSearchPage ()
		{
			// Creates the controls declared in the page's XAML.
			InitializeComponent ();
		}
	}
}
