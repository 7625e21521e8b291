/*
 * Builds two list-row DataTemplates in code for this page. Each row is a grid of centered labels
 * bound to the item's properties, plus an icon whose tap runs a command taken from the page's own
 * BindingContext, with the tapped item passed as the parameter.
 */
using Xamarin.Forms;

namespace CRMApp.Views.CRM
{
    public partial class Manufacturing : ContentPage
    {
        /// <summary>
        /// Each row has four columns at 0.25 star, so each gets a quarter of the width. The lone
        /// 0.1-star row still fills the cell's height, because star sizes only weigh against other
        /// star rows.
        /// </summary>
        private DataTemplate CreateRawMaterialProductTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });

                var productNameLabel = new Label { HorizontalOptions = LayoutOptions.Center };
                // The binding paths are case-sensitive property names looked up on each row's
                // item. If the item has no such property, the label stays empty and no exception
                // is thrown.
                productNameLabel.SetBinding(Label.TextProperty, "ProdName");
                Grid.SetColumn(productNameLabel, 0);
                grid.Children.Add(productNameLabel);

                var rawMaterialLabel = new Label { HorizontalOptions = LayoutOptions.Center };
                rawMaterialLabel.SetBinding(Label.TextProperty, "rawMaterial");
                Grid.SetColumn(rawMaterialLabel, 1);
                grid.Children.Add(rawMaterialLabel);

                var unitsRequiredLabel = new Label { HorizontalOptions = LayoutOptions.Center };
                unitsRequiredLabel.SetBinding(Label.TextProperty, "UnitsRequired");
                Grid.SetColumn(unitsRequiredLabel, 2);
                grid.Children.Add(unitsRequiredLabel);

                var deleteImage = new Image
                {
                    Source = "Bin",
                    HorizontalOptions = LayoutOptions.Center,
                    HeightRequest = 15d
                };
                Grid.SetColumn(deleteImage, 3);
                var deleteTap = new TapGestureRecognizer();
                // The source is the page, not the row, because the row's BindingContext is the
                // item itself. The command is therefore read from the page's BindingContext, and
                // every row shares the same DeleteRawMaterialProd command.
                deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteRawMaterialProd", source: this));
                // "." binds to the row's own BindingContext, so the command receives the whole
                // item that was tapped.
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                // Only taps on the bin icon run the delete command; taps on the labels do nothing.
                deleteImage.GestureRecognizers.Add(deleteTap);
                grid.Children.Add(deleteImage);

                return grid;
            });
        }

        private DataTemplate CreateSeasonalityTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star) });
                // Two columns at 0.5 star split the row width evenly between the seasonality text
                // and the edit icon.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });

                var seasonalityTypeLabel = new Label { HorizontalOptions = LayoutOptions.Center };
                seasonalityTypeLabel.SetBinding(Label.TextProperty, "SeasonilityType");
                Grid.SetColumn(seasonalityTypeLabel, 0);
                grid.Children.Add(seasonalityTypeLabel);

                var editImage = new Image
                {
                    Source = "Edit",
                    HorizontalOptions = LayoutOptions.Center,
                    HeightRequest = 15d
                };
                Grid.SetColumn(editImage, 1);
                var editTap = new TapGestureRecognizer();
                editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditSeasonality", source: this));
                editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                editImage.GestureRecognizers.Add(editTap);
                grid.Children.Add(editImage);

                return grid;
            });
        }
    }
}
