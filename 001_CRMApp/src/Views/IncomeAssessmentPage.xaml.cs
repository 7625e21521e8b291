/*
 * Builds the row layout for each income assessment item in a list, with the item's cattle type on
 * the left half and edit and delete icons on the right half. Tapping an icon runs a command from
 * the page's own binding context and passes the tapped item.
 */
using CRMApp.UtilityComponents;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CRMApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IncomeAssessmentPage : ContentPage
    {
        private DataTemplate CreateIncomeAssessmentItemTemplate()
        {
            // The lambda runs once per displayed item, so each row gets its own grid, label and
            // gesture recognizers. Bindings without an explicit source resolve against that row's
            // item.
            return new DataTemplate(() =>
            {
                var itemGrid = new Grid();
                // With only one row, its star value matters only relative to itself, so the row
                // fills the whole cell height.
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star) });
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });

                var cattleTypeLabel = new Label { HorizontalOptions = LayoutOptions.Center };
                cattleTypeLabel.SetBinding(Label.TextProperty, "CattleType");
                Grid.SetColumn(cattleTypeLabel, 0);
                itemGrid.Children.Add(cattleTypeLabel);

                var actionGrid = new Grid { HorizontalOptions = LayoutOptions.Center };
                Grid.SetColumn(actionGrid, 1);
                actionGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
                actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });

                var editImage = new Image
                {
                    Source = "Edit",
                    HorizontalOptions = LayoutOptions.Center,
                    HeightRequest = 15
                };
                Grid.SetColumn(editImage, 0);
                Grid.SetRow(editImage, 0);
                var editTap = new TapGestureRecognizer();
                // The source is the page, not the row item, because the row's binding context is
                // the item, which does not hold the commands. The path reaches the command through
                // the page's BindingContext instead.
                editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.IncomeAssessementAction", source: this));
                // "." binds the whole row item, so the command receives the item to edit.
                editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                editImage.GestureRecognizers.Add(editTap);
                actionGrid.Children.Add(editImage);

                var deleteImage = new Image
                {
                    Source = "Bin",
                    HorizontalOptions = LayoutOptions.Center,
                    HeightRequest = 15
                };
                Grid.SetColumn(deleteImage, 1);
                Grid.SetRow(deleteImage, 0);
                var deleteTap = new TapGestureRecognizer();
                deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteIncomeAssessementAction", source: this));
                // As with edit, the delete command receives the tapped item.
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                deleteImage.GestureRecognizers.Add(deleteTap);
                actionGrid.Children.Add(deleteImage);

                itemGrid.Children.Add(actionGrid);
                return itemGrid;
            });
        }
    }
}
