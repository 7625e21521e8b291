/*
 * Builds the row template for a list of income or sales items on this partial page class. Each row
 * is a three-column grid showing the bill date, the bill amount and a pair of edit and delete
 * icons. Tapping an icon runs a command taken from the binding context of the page element named
 * TradingSegmentData, and passes the tapped row's own item as the parameter.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CRMApp.Views.CRM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TradingSegmentPage : ContentPage
    {
        private DataTemplate CreateIncomeSalesItemTemplate()
        {
            // The factory lambda runs once for each row the list creates, so every row gets its
            // own new grid, labels and tap recognizers.
            return new DataTemplate(() =>
            {
                // The lookup is needed because each row's binding context is its item, and the
                // commands live on this named element's context instead.
                var tradingSegmentData = this.FindByName<Element>("TradingSegmentData");

                var grid = new Grid();
                // With only one row, the 0.1 star weight just makes it fill the height. The three
                // 0.33 columns split the width into equal thirds.
                var row = new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star) };
                grid.RowDefinitions.Add(row);
                var column = new ColumnDefinition { Width = new GridLength(0.33, GridUnitType.Star) };
                grid.ColumnDefinitions.Add(column);
                var column1 = new ColumnDefinition { Width = new GridLength(0.33, GridUnitType.Star) };
                grid.ColumnDefinitions.Add(column1);
                var column2 = new ColumnDefinition { Width = new GridLength(0.33, GridUnitType.Star) };
                grid.ColumnDefinitions.Add(column2);

                var label = new Label { };
                label.SetValue(Grid.ColumnProperty, 0);
                label.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
                // The date shows as a two-digit day, a two-digit month and a four-digit year,
                // separated by slashes.
                label.SetBinding(Label.TextProperty, new Binding("BillDate", stringFormat: "{0:dd/MM/yyyy}"));
                grid.Children.Add(label);

                var label1 = new Label { };
                label1.SetValue(Grid.ColumnProperty, 1);
                label1.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
                label1.SetBinding(Label.TextProperty, new Binding("BillAmount"));
                grid.Children.Add(label1);

                // A nested grid fills the third column and splits it in half, with edit on the
                // left and delete on the right.
                var actionGrid = new Grid();
                actionGrid.SetValue(Grid.ColumnProperty, 2);
                actionGrid.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
                var row1 = new RowDefinition { Height = GridLength.Auto };
                actionGrid.RowDefinitions.Add(row1);
                var column3 = new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) };
                actionGrid.ColumnDefinitions.Add(column3);
                var column4 = new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) };
                actionGrid.ColumnDefinitions.Add(column4);

                var image = new Image
                {
                    Source = "Edit",
                    HorizontalOptions = LayoutOptions.Center,
                    HeightRequest = 20.0
                };
                image.SetValue(Grid.RowProperty, 0);
                image.SetValue(Grid.ColumnProperty, 0);
                var editTap = new TapGestureRecognizer();
                // The command path is resolved on the named element rather than the row. The "."
                // binding hands the whole row item to the command.
                editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditIncomeSales", source: tradingSegmentData));
                editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                image.GestureRecognizers.Add(editTap);
                actionGrid.Children.Add(image);

                var image1 = new Image
                {
                    Source = "Bin",
                    HorizontalOptions = LayoutOptions.Center,
                    HeightRequest = 20.0
                };
                image1.SetValue(Grid.RowProperty, 0);
                image1.SetValue(Grid.ColumnProperty, 1);
                var deleteTap = new TapGestureRecognizer();
                // Delete is wired the same way as edit, but uses the DeleteIncomeSales command.
                deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteIncomeSales", source: tradingSegmentData));
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                image1.GestureRecognizers.Add(deleteTap);
                actionGrid.Children.Add(image1);

                grid.Children.Add(actionGrid);
                return grid;
            });
        }
    }
}
