/*
 * Builds the row template for a list of bill items, shown as a three-column grid: bill date, bill
 * amount, and edit and delete icons. The icons' taps run commands found on the page's binding
 * context, each receiving the tapped row's bill item as its parameter.
 */
using Xamarin.Forms;

namespace CRMApp.Views.CRM
{
    public partial class Manufacturing : ContentPage
    {
        private DataTemplate CreateBillItemTemplate()
        {
            // The factory runs once for every row created, so each row gets its own controls and
            // gesture recognizers.
            return new DataTemplate(() =>
            {
                var rowGrid = new Grid();
                // With only one star row, the 0.1 weight still takes the full row height, because
                // star sizes are only relative to each other.
                rowGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star) });
                // Three equal 0.33 star weights split the width into thirds.
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.33, GridUnitType.Star) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.33, GridUnitType.Star) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.33, GridUnitType.Star) });

                var billDateLabel = new Label { HorizontalOptions = LayoutOptions.Center };
                Grid.SetColumn(billDateLabel, 0);
                // Formats the date as two-digit day, two-digit month and four-digit year,
                // separated by slashes.
                billDateLabel.SetBinding(Label.TextProperty, new Binding("BillDate", stringFormat: "{0:dd/MM/yyyy}"));
                rowGrid.Children.Add(billDateLabel);

                var billAmountLabel = new Label { HorizontalOptions = LayoutOptions.Start };
                Grid.SetColumn(billAmountLabel, 1);
                billAmountLabel.SetBinding(Label.TextProperty, new Binding("BillAmount"));
                rowGrid.Children.Add(billAmountLabel);

                // The nested grid splits the third column into two halves, one for each icon.
                var actionsGrid = new Grid { HorizontalOptions = LayoutOptions.Center };
                Grid.SetColumn(actionsGrid, 2);
                actionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
                actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });

                var editImage = new Image
                {
                    Source = "Edit",
                    HorizontalOptions = LayoutOptions.Center,
                    HeightRequest = 20.0
                };
                Grid.SetRow(editImage, 0);
                Grid.SetColumn(editImage, 0);
                var editTap = new TapGestureRecognizer();
                // The row's own binding context is the bill item, so the source is set to the page
                // to reach the command on the page's binding context.
                editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditWages", source: this));
                // The "." path passes the whole bill item of the tapped row as the command
                // parameter.
                editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                editImage.GestureRecognizers.Add(editTap);
                actionsGrid.Children.Add(editImage);

                var deleteImage = new Image
                {
                    Source = "Bin",
                    HorizontalOptions = LayoutOptions.Center,
                    HeightRequest = 20.0
                };
                Grid.SetRow(deleteImage, 0);
                Grid.SetColumn(deleteImage, 1);
                var deleteTap = new TapGestureRecognizer();
                // Follows the same pattern as the edit tap, using the delete command instead.
                deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteWages", source: this));
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                deleteImage.GestureRecognizers.Add(deleteTap);
                actionsGrid.Children.Add(deleteImage);

                rowGrid.Children.Add(actionsGrid);
                return rowGrid;
            });
        }
    }
}
