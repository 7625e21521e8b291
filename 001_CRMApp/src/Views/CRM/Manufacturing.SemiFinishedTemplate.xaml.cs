/*
 * Builds the row template for a list of semi-finished products: three labels bound to the row
 * item, plus edit and delete icons whose taps run commands taken from the page's binding context,
 * with the row item passed as the command parameter.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CRMApp.Views.CRM
{
    public partial class Manufacturing : ContentPage
    {
        private DataTemplate CreateSemiFinishedProductTemplate()
        {
            // The factory runs once for each row created, so every row gets its own grid, labels
            // and tap recognizers.
            return new DataTemplate(() =>
            {
                // The element named "ManufacturingPage" becomes the binding source for the
                // commands. Inside a row the binding context is the item, not the page's view
                // model.
                var page = this.FindByName<Element>("ManufacturingPage");

                var rowGrid = new Grid();
                // There is one row, and four columns of 0.25 star each. Because the weights are
                // equal, each column takes a quarter of the row width.
                rowGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });

                var typeLabel = new Label { HorizontalOptions = LayoutOptions.Center };
                // With no source set, this binding and the other label bindings resolve against
                // the row item.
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

                // A nested grid in the fourth column splits that cell into two equal halves, one
                // for each icon.
                var actionsGrid = new Grid { HorizontalOptions = LayoutOptions.Center };
                Grid.SetColumn(actionsGrid, 3);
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
                // The command comes from the page's BindingContext, while the "." parameter binds
                // to the row item itself, so the command knows which product was tapped.
                editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditSemiFinishedPage", source: page));
                editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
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
                // This is the same pattern as edit, but the tap invokes the delete command
                // instead.
                deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteSemiFinishedProduct", source: page));
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                deleteImage.GestureRecognizers.Add(deleteTap);
                actionsGrid.Children.Add(deleteImage);

                rowGrid.Children.Add(actionsGrid);

                return rowGrid;
            });
        }
    }
}
