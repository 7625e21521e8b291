/*
 * Builds the item template for a list of finished products in code, drawing each item as one row
 * of four equal columns: type, quantity, purchase and a pair of edit and delete icons. Text labels
 * bind to the row's item, while the icon taps bind to commands found through ManufacturingPage,
 * each receiving the tapped item as its parameter.
 */
using Prism.Commands;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;

namespace CRMApp.Views.CRM
{
	public partial class Manufacturing : ContentPage
	{
		private DataTemplate CreateFinishedProductTemplate()
		{
			// The factory lambda runs once per row, so every row gets its own grid, labels and
			// gesture recognizers.
			return new DataTemplate(() =>
			{
				var rowGrid = new Grid();
				rowGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star) });
				// Star widths are relative, so four columns of 0.25 each take a quarter of the
				// width apiece.
				rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
				rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
				rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
				rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });

				var typeLabel = new Label { HorizontalOptions = LayoutOptions.Center };
				// Paths like this resolve against each row's BindingContext, which is the item
				// that row shows.
				typeLabel.SetBinding(Label.TextProperty, "ParticularType");
				Grid.SetColumn(typeLabel, 0);
				rowGrid.Children.Add(typeLabel);

				var quantityLabel = new Label { HorizontalOptions = LayoutOptions.Center };
				quantityLabel.SetBinding(Label.TextProperty, "Quantity");
				Grid.SetColumn(quantityLabel, 1);
				rowGrid.Children.Add(quantityLabel);

				var purchaseLabel = new Label { HorizontalOptions = LayoutOptions.Center };
				purchaseLabel.SetBinding(Label.TextProperty, "Purchase");
				Grid.SetColumn(purchaseLabel, 2);
				rowGrid.Children.Add(purchaseLabel);

				// This nested grid fills the fourth column and splits it into two equal halves,
				// one per icon.
				var actionGrid = new Grid { HorizontalOptions = LayoutOptions.Center };
				Grid.SetColumn(actionGrid, 3);
				actionGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
				actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });

				var editImage = new Image
				{
					Source = "Edit",
					HorizontalOptions = LayoutOptions.Center,
					HeightRequest = 20d
				};
				Grid.SetRow(editImage, 0);
				Grid.SetColumn(editImage, 0);
				var editTap = new TapGestureRecognizer();
				// The row's context is the item, so the command is reached through
				// ManufacturingPage's BindingContext; the "." parameter hands the whole item to
				// it.
				editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditFinishedPage", source: ManufacturingPage));
				editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
				editImage.GestureRecognizers.Add(editTap);
				actionGrid.Children.Add(editImage);

				var deleteImage = new Image
				{
					Source = "Bin",
					HorizontalOptions = LayoutOptions.Center,
					HeightRequest = 20d
				};
				Grid.SetRow(deleteImage, 0);
				Grid.SetColumn(deleteImage, 1);
				var deleteTap = new TapGestureRecognizer();
				// Follows the edit binding, sending the tapped item to the delete command instead.
				deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteFinishedProduct", source: ManufacturingPage));
				deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
				deleteImage.GestureRecognizers.Add(deleteTap);
				actionGrid.Children.Add(deleteImage);

				rowGrid.Children.Add(actionGrid);
				return rowGrid;
			});
		}
	}
}
