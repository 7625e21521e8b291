/*
 * A Xamarin.Forms page whose content comes entirely from its compiled XAML.
 */
using CRMApp.Models;
using CRMApp.ViewModels;
using Telerik.XamarinForms.DataGrid;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace CRMApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EnquiryDetailsViewPage : ContentPage
	{
		public EnquiryDetailsViewPage()
		{
			// Builds the XAML-declared controls; named elements stay null until this runs.
			InitializeComponent();
		}
	}
}
