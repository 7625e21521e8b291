/*
 * Builds the row layout for a product list on a Xamarin.Forms page in code rather than XAML. Each
 * row shows three bound text fields (product type, quantity and sale price per unit) and a pair of
 * edit and delete icons. Tapping an icon runs a command taken from the page's own binding context
 * and passes that row's data item as the parameter.
 */
using Xamarin.Forms;
using System.Net.Http;
using CRMApp.CustomControls;
using Newtonsoft.Json;
using CRMApp.Models;
using CRMApp.ViewModels.CRM;

namespace CRMApp.Views.CRM
{
    public partial class Manufacturing : ContentPage
    {
        /// <summary>
        /// Returns a template, not a view, so the list can create a separate row for each product
        /// item it shows.
        /// </summary>
        private DataTemplate CreateProductItemTemplate()
        {
            // This factory runs once per row, so every row gets its own grid, labels and gesture
            // recognizers.
            return new DataTemplate(() =>
            {
                var rowGrid = new Grid();
                rowGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star) });
                // Four columns of 0.25 star each share the row width equally, giving data in
                // columns 0 to 2 and the actions in column 3.
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });

                var productTypeLabel = new Label { HorizontalOptions = LayoutOptions.Center };
                productTypeLabel.SetBinding(Label.TextProperty, new Binding("ProductType"));
                Grid.SetColumn(productTypeLabel, 0);
                rowGrid.Children.Add(productTypeLabel);

                var quantityLabel = new Label { HorizontalOptions = LayoutOptions.Center };
                quantityLabel.SetBinding(Label.TextProperty, new Binding("ProdQunt"));
                Grid.SetColumn(quantityLabel, 1);
                rowGrid.Children.Add(quantityLabel);

                var salePriceLabel = new Label { HorizontalOptions = LayoutOptions.Center };
                salePriceLabel.SetBinding(Label.TextProperty, new Binding("SalePricePerUnt"));
                Grid.SetColumn(salePriceLabel, 2);
                rowGrid.Children.Add(salePriceLabel);

                // A nested grid holds both icons in column 3 and splits that cell into two equal
                // halves, edit on the left and bin on the right.
                var actionsGrid = new Grid { HorizontalOptions = LayoutOptions.Center };
                Grid.SetColumn(actionsGrid, 3);
                actionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
                actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });

                var editImage = new Image
                {
                    Source = ImageSource.FromFile("Edit"),
                    HorizontalOptions = LayoutOptions.Center,
                    HeightRequest = 20d
                };
                Grid.SetRow(editImage, 0);
                Grid.SetColumn(editImage, 0);
                var editTap = new TapGestureRecognizer();
                // Using the page as the binding source means the command is looked up on the
                // page's BindingContext, not on the row item that the row inherits as its own
                // context.
                editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditProductPage", source: this));
                // The "." path binds to the row's own data item, so the command knows which
                // product was tapped.
                editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                editImage.GestureRecognizers.Add(editTap);
                actionsGrid.Children.Add(editImage);

                var deleteImage = new Image
                {
                    Source = ImageSource.FromFile("Bin"),
                    HorizontalOptions = LayoutOptions.Center,
                    HeightRequest = 20d
                };
                Grid.SetRow(deleteImage, 0);
                Grid.SetColumn(deleteImage, 1);
                var deleteTap = new TapGestureRecognizer();
                // Delete works the same way as edit, using the DeleteProductPage command with the
                // same item parameter.
                deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteProductPage", source: this));
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                deleteImage.GestureRecognizers.Add(deleteTap);
                actionsGrid.Children.Add(deleteImage);

                // The actions grid already has column 3 set above, so adding it here places it in
                // the last column.
                rowGrid.Children.Add(actionsGrid);
                return rowGrid;
            });
        }
    }
}
