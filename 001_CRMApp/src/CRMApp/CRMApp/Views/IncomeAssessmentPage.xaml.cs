/*
 * Builds the row template for a list of income types: each row shows its TypesOfIncome text in the
 * left half and an edit icon and a delete icon in the right half. Tapping an icon runs a command
 * on the page's BindingContext and passes that row's item as the command parameter.
 */
using CRMApp.CustomControls;
using CRMApp.ViewModels;
using Prism.Mvvm;
using Xamarin.Forms;

namespace CRMApp.Views
{
    public partial class IncomeAssessmentPage : ContentPage
    {
        private DataTemplate CreateIncomeTypeTemplate()
        {
            // The factory lambda runs for each row, so every row gets its own controls, and the
            // row item becomes their BindingContext.
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                // With only one star row, the 0.1 factor has no visible effect, because that row
                // takes all the height it is given.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });

                var incomeLabel = new Label { HorizontalOptions = LayoutOptions.Center };
                incomeLabel.SetBinding(Label.TextProperty, new Binding("TypesOfIncome"));
                Grid.SetColumn(incomeLabel, 0);
                grid.Children.Add(incomeLabel);

                var actionsGrid = new Grid { HorizontalOptions = LayoutOptions.Center };
                Grid.SetColumn(actionsGrid, 1);
                actionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
                actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });

                var editImage = new Image
                {
                    Source = "Edit",
                    HorizontalOptions = LayoutOptions.Center,
                    HeightRequest = 15d
                };
                Grid.SetColumn(editImage, 0);
                Grid.SetRow(editImage, 0);
                var editTap = new TapGestureRecognizer();
                // The source is the page, not the row item, so the path resolves against the
                // page's BindingContext; a plain "LiveStockAddIncAction" path would look for the
                // command on the item instead.
                editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.LiveStockAddIncAction", source: this));
                // The "." path passes the whole row item, which tells the command which entry to
                // edit.
                editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                editImage.GestureRecognizers.Add(editTap);
                actionsGrid.Children.Add(editImage);

                var deleteImage = new Image
                {
                    Source = "Bin",
                    HorizontalOptions = LayoutOptions.Center,
                    HeightRequest = 15d
                };
                Grid.SetColumn(deleteImage, 1);
                Grid.SetRow(deleteImage, 0);
                var deleteTap = new TapGestureRecognizer();
                // This follows the same page-source pattern as the edit tap, so delete also
                // receives the tapped item.
                deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteLiveStockAddIncAction", source: this));
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                deleteImage.GestureRecognizers.Add(deleteTap);
                actionsGrid.Children.Add(deleteImage);

                // The column set earlier places actionsGrid in the right half of the row.
                grid.Children.Add(actionsGrid);
                return grid;
            });
        }
    }
}
