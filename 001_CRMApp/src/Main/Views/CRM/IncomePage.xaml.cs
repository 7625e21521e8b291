/*
 * Sets up the income page's two bindable lists: buyer rows use a layout built in code, and
 * supplier rows use the template from LoadDataTemplate. Each buyer row shows its reference id and
 * name, plus edit and delete icons. Tapping an icon calls a command on the page's binding context
 * and passes the row's item.
 */
using CRMApp.Models;
using CRMApp.ViewModels.CRM;
using Microsoft.AppCenter.Crashes;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using ZXing;
using ZXing.Common;


namespace CRMApp.Views.CRM
{
	public partial class IncomePage : ContentPage
    {
		public IncomePage ()
		{
			// This must run first, because it assigns listBuyers and listSuppliers, which the next
			// lines use.
			InitializeComponent ();
			BindableLayout.SetItemTemplate(listBuyers, CreateBuyerItemTemplate());
			BindableLayout.SetItemTemplate(listSuppliers, new DataTemplate(LoadDataTemplate));
		}

        private DataTemplate CreateBuyerItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Padding = new Thickness(10),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand
                };
                // There is only one row, so its 0.1 star weight still takes the full height.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star) });
                for (int column = 0; column < 4; column++)
                {
                    // Four columns with an equal 0.25 star weight each get a quarter of the width.
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
                }

                var referenceLabel = new Label { HorizontalOptions = LayoutOptions.Center };
                referenceLabel.SetBinding(Label.TextProperty, "LeadReferenceId");
                // No column is set, so the label stays in column 0.
                grid.Children.Add(referenceLabel);

                var nameLabel = new Label { HorizontalOptions = LayoutOptions.Center };
                nameLabel.SetBinding(Label.TextProperty, "Name");
                Grid.SetColumn(nameLabel, 1);
                grid.Children.Add(nameLabel);

                var editImage = new Image
                {
                    Source = "Edit",
                    HorizontalOptions = LayoutOptions.End,
                    HeightRequest = 15
                };
                Grid.SetColumn(editImage, 2);
                var editTap = new TapGestureRecognizer();
                // The row's binding context is its item, so the command comes from the binding
                // context of the element named incomePage instead.
                editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.BuyerEditCommand", source: incomePage));
                // "." passes the whole bound item as the command parameter.
                editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                editImage.GestureRecognizers.Add(editTap);
                grid.Children.Add(editImage);

                var deleteImage = new Image
                {
                    Source = "Bin",
                    HorizontalOptions = LayoutOptions.Center,
                    HeightRequest = 15
                };
                Grid.SetColumn(deleteImage, 3);
                var deleteTap = new TapGestureRecognizer();
                // This follows the edit pattern, in column 3 with the delete command.
                deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.BuyerDeleteCommand", source: incomePage));
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                deleteImage.GestureRecognizers.Add(deleteTap);
                grid.Children.Add(deleteImage);

                return grid;
            });
        }
    }
}
