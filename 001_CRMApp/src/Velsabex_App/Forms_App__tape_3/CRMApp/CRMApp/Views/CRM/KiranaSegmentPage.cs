/*
 * Xamarin.Forms page code-behind whose constructor builds the XAML-declared layout.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CRMApp.Views.CRM
{
	public partial class KiranaSegmentPage : ContentPage
	{
		public KiranaSegmentPage()
		{
			// Named XAML controls stay null until this call creates them.
			InitializeComponent();
		}

		void BorderPicker_SelectedIndexChanged(System.Object sender, System.EventArgs e)
		{

		}
	}
}
