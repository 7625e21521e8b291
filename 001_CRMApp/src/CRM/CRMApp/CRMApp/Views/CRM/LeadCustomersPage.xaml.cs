/*
 * Code-behind for a Xamarin.Forms page; its constructor only loads the controls declared in its
 * XAML.
 */
using Xamarin.Forms;

namespace CRMApp.Views.CRM
{
	public partial class LeadCustomersPage : ContentPage
	{
		public LeadCustomersPage()
		{
			InitializeComponent();
		}
	}
}
