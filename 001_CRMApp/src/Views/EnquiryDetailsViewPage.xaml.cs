/*
 * Shows enquiry details, building each question row from LoadDataTemplate and dialling a tapped
 * label's text as a phone number.
 */
using CRMApp.Models;
using Prism.Navigation;
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace CRMApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EnquiryDetailsViewPage : ContentPage
	{
		public EnquiryDetailsViewPage ()
		{
			InitializeComponent ();
			listQuestions.ItemTemplate = new DataTemplate(LoadDataTemplate);
		}

		private void CallCustomer(Object sender, EventArgs e)
		{
			string phoneNumber = (sender as Label).Text;
			// The tel scheme prefix makes the platform open its phone dialer with the label text.
			Device.OpenUri(new Uri("tel:///" + phoneNumber));
		}
	}
}
