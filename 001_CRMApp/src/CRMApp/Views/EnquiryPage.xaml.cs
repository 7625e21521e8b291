/*
 * Xamarin.Forms page code-behind that loads its XAML, then stacks the main layout vertically.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CRMApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
   
    public partial class EnquiryPage : ContentPage
	{
		public EnquiryPage ()
		{
			InitializeComponent ();
            // Must follow InitializeComponent, which assigns the named stkMainLayout element.
            stkMainLayout.Orientation = StackOrientation.Vertical;
        }
	}
}
