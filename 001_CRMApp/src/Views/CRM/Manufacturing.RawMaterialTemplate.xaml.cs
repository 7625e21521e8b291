/*
 * Builds the row template for a raw-material list on the Manufacturing page, with ParticularType,
 * Quantity and Purchase in three equal columns and edit and delete icons in the fourth. Tapping an
 * icon runs a command from the page's binding context and passes the tapped item.
 */
using Xamarin.Forms;

namespace CRMApp.Views.CRM
{
    public partial class Manufacturing : ContentPage
    {
        private DataTemplate CreateRawMaterialTemplate()
        {
            // The factory lambda runs once for each row it creates, so each row gets its own grid,
            // labels and gesture recognizers.
            return new DataTemplate(() =>
            {
                var itemGrid = new Grid();
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star) });
                // Star sizes are proportional, so four 0.25-star columns give each a quarter of
                // the width.
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });

                var typeLabel = new Label { HorizontalOptions = LayoutOptions.Center };
                // The path resolves against the row's binding context, the list item, which must
                // expose ParticularType, Quantity and Purchase.
                typeLabel.SetBinding(Label.TextProperty, new Binding("ParticularType"));
                Grid.SetColumn(typeLabel, 0);
                itemGrid.Children.Add(typeLabel);

                var quantityLabel = new Label { HorizontalOptions = LayoutOptions.Center };
                quantityLabel.SetBinding(Label.TextProperty, new Binding("Quantity"));
                Grid.SetColumn(quantityLabel, 1);
                itemGrid.Children.Add(quantityLabel);

                var purchaseLabel = new Label { HorizontalOptions = LayoutOptions.Center };
                purchaseLabel.SetBinding(Label.TextProperty, new Binding("Purchase"));
                Grid.SetColumn(purchaseLabel, 2);
                itemGrid.Children.Add(purchaseLabel);

                // This nested grid splits column 3 into two equal halves, one per icon.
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
                // With source: this, the path resolves on the page, not the row item, so
                // EditRawMaterails is read from the page's view model.
                editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditRawMaterails", source: this));
                // "." binds the whole row item, so the command receives that item.
                editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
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
                // Same pattern as edit: DeleteRawMaterails is taken from the page and receives the
                // tapped item.
                deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteRawMaterails", source: this));
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                deleteImage.GestureRecognizers.Add(deleteTap);
                actionGrid.Children.Add(deleteImage);

                // actionGrid's column was set to 3 earlier, so it lands in the last column.
                itemGrid.Children.Add(actionGrid);
                return itemGrid;
            });
        }
    }
}
