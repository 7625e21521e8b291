/*
 * Builds the row template for a list of trading purchases, where each row shows a bill date, a
 * bill amount and edit and delete icons. The row's own item supplies the labels. The icons' tap
 * commands come from the binding context of the element named "TradingSegmentData", and the row
 * item is passed as the command parameter.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Telerik.XamarinForms.DataGridRuntime;
using CRMApp.ViewComponents;
using CRMApp.Models;
using Microsoft.AppCenter.Crashes;
using Xam.Plugin.Abstractions.Events.Inbound;
using CRMApp.UtilityComponents;
using CRMApp.CustomControls;
using Telerik.Data.Core;
namespace CRMApp.Views.CRM
{
	// Learn more about making custom code visible in the Xamarin.Forms previewer
	// by visiting https://aka.ms/xamarinforms-previewer
	public partial class TradingSegmentPage : ContentPage
	{
		/// <summary>
		/// The factory lambda runs once for each row the list creates, so every row gets its own
		/// grid, labels and tap recognizers.
		/// </summary>
		private DataTemplate CreatePurchaseRowTemplate()
		{
			return new DataTemplate(() =>
			{
				// A row's binding context is its purchase item, so page-level commands must be
				// reached through this named element's binding context instead.
				var commandSource = this.FindByName<object>("TradingSegmentData");

				var rowGrid = new Grid();
				rowGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star) });
				// The three star columns each take 0.33, so they share the row width in equal
				// thirds.
				rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.33, GridUnitType.Star) });
				rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.33, GridUnitType.Star) });
				rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.33, GridUnitType.Star) });

				var billDateLabel = new Label { HorizontalOptions = LayoutOptions.Center };
				Grid.SetColumn(billDateLabel, 0);
				// The format prints the date as two-digit day, two-digit month and four-digit
				// year, separated by slashes.
				billDateLabel.SetBinding(Label.TextProperty, new Binding("BillDate", stringFormat: "{0:dd/MM/yyyy}"));
				rowGrid.Children.Add(billDateLabel);

				var billAmountLabel = new Label { HorizontalOptions = LayoutOptions.Start };
				Grid.SetColumn(billAmountLabel, 1);
				billAmountLabel.SetBinding(Label.TextProperty, new Binding("BillAmount"));
				rowGrid.Children.Add(billAmountLabel);

				var actionsGrid = new Grid { HorizontalOptions = LayoutOptions.Center };
				Grid.SetColumn(actionsGrid, 2);
				actionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
				actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });

				var editImage = new Image
				{
					Source = "Edit",
					HorizontalOptions = LayoutOptions.Center,
					HeightRequest = 20d
				};
				Grid.SetRow(editImage, 0);
				Grid.SetColumn(editImage, 0);
				var editTap = new TapGestureRecognizer();
				// This path is resolved against commandSource rather than the row item, which is
				// what lets the page's edit command be found.
				editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditTradingPurchase", source: commandSource));
				// The "." path passes the whole row item, not one of its properties, to the
				// command.
				editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
				editImage.GestureRecognizers.Add(editTap);
				actionsGrid.Children.Add(editImage);

				var deleteImage = new Image
				{
					Source = "Bin",
					HorizontalOptions = LayoutOptions.Center,
					HeightRequest = 20d
				};
				Grid.SetRow(deleteImage, 0);
				Grid.SetColumn(deleteImage, 1);
				var deleteTap = new TapGestureRecognizer();
				// Delete is wired the same way as edit, using the DeleteTradingPurchase command
				// and the row item as the parameter.
				deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteTradingPurchase", source: commandSource));
				deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
				deleteImage.GestureRecognizers.Add(deleteTap);
				actionsGrid.Children.Add(deleteImage);

				rowGrid.Children.Add(actionsGrid);
				return rowGrid;
			});
		}
	}
}
