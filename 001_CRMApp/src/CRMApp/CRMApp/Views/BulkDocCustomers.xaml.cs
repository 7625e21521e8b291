/*
 * Xamarin.Forms page whose constructor only loads the layout generated from its XAML.
 */
using Xamarin.Forms;

namespace CRMApp.Views
{
	public partial class BulkDocCustomers : ContentPage
	{
		public BulkDocCustomers ()
		{
			InitializeComponent ();
		}
	}
}
