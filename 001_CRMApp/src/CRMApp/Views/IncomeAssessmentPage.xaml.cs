/*
 * Builds a Xamarin.Forms row template for a list. Each item becomes a three-column grid showing a
 * tenure and an outstanding amount read from the item's ExpenseAssessmentTypesDTOs, followed by
 * edit and delete icons. Taps on the icons run commands found on the page's own BindingContext and
 * pass the row's item, so the page's view model handles both actions.
 */
using Xamarin.Forms;

namespace CRMApp.Views
{
    public partial class IncomeAssessmentPage : ContentPage
	{
        private DataTemplate CreateLiveStockLiabilityTemplate()
        {
            // The factory runs once for each displayed item, so every row gets its own grid,
            // labels and recognizers.
            return new DataTemplate(() =>
            {
                Grid grid2 = new Grid();
                grid2.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star) });
                grid2.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.33, GridUnitType.Star) });
                grid2.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.33, GridUnitType.Star) });
                grid2.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.33, GridUnitType.Star) });

                Label label = new Label { HorizontalOptions = LayoutOptions.Center };
                // Paths resolve against the row's BindingContext, which is the list item, not the
                // page.
                label.SetBinding(Label.TextProperty, "ExpenseAssessmentTypesDTOs.Tenure");
                Grid.SetColumn(label, 0);
                grid2.Children.Add(label);

                Label label2 = new Label { HorizontalOptions = LayoutOptions.StartAndExpand };
                label2.SetBinding(Label.TextProperty, "ExpenseAssessmentTypesDTOs.OutstandingAmount");
                Grid.SetColumn(label2, 1);
                grid2.Children.Add(label2);

                // A nested two-column grid keeps both icons inside the outer third column, each
                // icon taking half of it.
                Grid grid = new Grid { HorizontalOptions = LayoutOptions.Center };
                Grid.SetColumn(grid, 2);
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });

                Image image = new Image
                {
                    Source = "Edit",
                    HorizontalOptions = LayoutOptions.Center,
                    HeightRequest = 15.0
                };
                Grid.SetRow(image, 0);
                Grid.SetColumn(image, 0);
                TapGestureRecognizer gestureRecognizer = new TapGestureRecognizer();
                // Setting source to this makes the binding look up the command on the page's view
                // model, since the row's own context is the item.
                gestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.LiveStockLiabilitieAction", source: this));
                // Binding "." passes the whole row item, not just its DTO, as the command
                // parameter.
                gestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                image.GestureRecognizers.Add(gestureRecognizer);
                grid.Children.Add(image);

                Image image2 = new Image
                {
                    Source = "Bin",
                    HorizontalOptions = LayoutOptions.Center,
                    HeightRequest = 15.0
                };
                Grid.SetRow(image2, 0);
                Grid.SetColumn(image2, 1);
                TapGestureRecognizer gestureRecognizer2 = new TapGestureRecognizer();
                // This follows the same pattern as the edit icon but targets the delete command.
                gestureRecognizer2.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteLiveStockLiabilitieAction", source: this));
                gestureRecognizer2.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                image2.GestureRecognizers.Add(gestureRecognizer2);
                grid.Children.Add(image2);

                grid2.Children.Add(grid);
                return grid2;
            });
        }
	}
}
