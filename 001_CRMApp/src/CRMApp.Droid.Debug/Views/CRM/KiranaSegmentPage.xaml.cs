/*
 * Builds in code the row layout for a list of purchase bills, showing each bill's date and amount
 * with edit and delete icons. Labels bind to the row's own item. Icon taps reach commands on the
 * page's view model through KiranaSegmentData and pass the tapped item along.
 */
using Telerik.XamarinForms.DataGrid;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CRMApp.UtilityComponents;
using CRMApp.ViewComponents;
using CRMApp.CustomControls;
using Telerik.XamarinForms.Input;

namespace CRMApp.Views.CRM
{
    public partial class KiranaSegmentPage : ContentPage
    {
        /// <summary>
        /// The hosting list calls the lambda for every new row view, so each row gets its own grids
        /// and gesture recognizers.
        /// </summary>
        private DataTemplate CreatePurchaseSegmentRowTemplate()
        {
            return new DataTemplate(() =>
            {
                var rowGrid = new Grid();
                // This is the only row, so it takes the whole height whatever its star weight.
                rowGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star) });
                // Star sizing is proportional, so three 0.33 weights still give each column a
                // third of the width, even though they sum to 0.99.
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.33, GridUnitType.Star) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.33, GridUnitType.Star) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.33, GridUnitType.Star) });

                var billDateLabel = new Label { HorizontalOptions = LayoutOptions.Center };
                Grid.SetColumn(billDateLabel, 0);
                // Shows a two-digit day, then a two-digit month, then a four-digit year, separated
                // by slashes.
                billDateLabel.SetBinding(Label.TextProperty, new Binding("BillDate", stringFormat: "{0:dd/MM/yyyy}"));
                rowGrid.Children.Add(billDateLabel);

                var billAmountLabel = new Label { HorizontalOptions = LayoutOptions.Start };
                Grid.SetColumn(billAmountLabel, 1);
                // No format is applied, so the amount shows as the bound value's default text.
                billAmountLabel.SetBinding(Label.TextProperty, new Binding("BillAmount"));
                rowGrid.Children.Add(billAmountLabel);

                var actionGrid = new Grid { HorizontalOptions = LayoutOptions.Center };
                Grid.SetColumn(actionGrid, 2);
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
                // The row's binding context is the bill item, so the command is found on
                // KiranaSegmentData's BindingContext instead.
                editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditPurchaseSegData", source: KiranaSegmentData));
                // "." passes the whole row item, so the command knows which bill was tapped.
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
                deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeletePurchaseSegData", source: KiranaSegmentData));
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                deleteImage.GestureRecognizers.Add(deleteTap);
                actionGrid.Children.Add(deleteImage);

                // Edit and delete each fill one half-width column of this grid, which sits in the
                // row's third column.
                rowGrid.Children.Add(actionGrid);
                return rowGrid;
            });
        }
    }
}
