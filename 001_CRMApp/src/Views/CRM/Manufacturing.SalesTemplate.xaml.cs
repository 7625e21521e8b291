/*
 * Builds the Manufacturing page's sales list rows in code and adjusts two named grids,
 * grdoreintation and grdbtnoreintation, to the page's orientation. OnSizeAllocated runs on every
 * size change and resets the grid sizes. CreateSalesTemplate returns a DataTemplate whose factory
 * builds one row per sales item. The row's edit and delete icons reach commands on the page's own
 * BindingContext.
 */
using Xamarin.Forms;
namespace CRMApp.Views.CRM
{
    public partial class Manufacturing : ContentPage
    {
        /// <summary>
        /// The base call comes first so the page finishes its normal layout pass before the grid
        /// sizes are changed.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Width greater than height is treated as landscape; a square size falls to the
            // portrait branch.
            if (width > height)
            {
                // The three columns get 0.33 star each, so each takes 0.33/0.99 of the width, an
                // equal third.
                grdoreintation.RowDefinitions[0].Height = new GridLength(0.1, GridUnitType.Star);
                grdoreintation.ColumnDefinitions[0].Width = new GridLength(0.33, GridUnitType.Star);
                grdoreintation.ColumnDefinitions[1].Width = new GridLength(0.33, GridUnitType.Star);
                grdoreintation.ColumnDefinitions[2].Width = new GridLength(0.33, GridUnitType.Star);

                grdbtnoreintation.RowDefinitions[0].Height = new GridLength(1, GridUnitType.Auto);
                grdbtnoreintation.ColumnDefinitions[0].Width = new GridLength(0.5, GridUnitType.Star);
                grdbtnoreintation.ColumnDefinitions[0].Width = new GridLength(0.5, GridUnitType.Star);
            }
            else
            {
                // In portrait the first row is sized by its content instead of as a share of the
                // height. The columns get 1 star each, which is still an equal split.
                grdoreintation.RowDefinitions[0].Height = new GridLength(0.1, GridUnitType.Auto);
                grdoreintation.ColumnDefinitions[0].Width = new GridLength(1, GridUnitType.Star);
                grdoreintation.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                grdoreintation.ColumnDefinitions[2].Width = new GridLength(1, GridUnitType.Star);
                grdbtnoreintation.RowDefinitions[0].Height = new GridLength(1, GridUnitType.Auto);
                grdbtnoreintation.ColumnDefinitions[0].Width = new GridLength(0.5, GridUnitType.Star);
                grdbtnoreintation.ColumnDefinitions[0].Width = new GridLength(0.5, GridUnitType.Star);
            }
        }

        /// <summary>
        /// The lambda is a factory, so the list calls it again for each row it creates.
        /// </summary>
        private DataTemplate CreateSalesTemplate()
        {
            return new DataTemplate(() =>
            {
                // The lookup runs inside the factory, so it happens once for each row built.
                var manufacturingPage = FindByName("ManufacturingPage");

                var grid = new Grid();
                // These column shares match the landscape sizes in OnSizeAllocated, so the row
                // cells line up with the page's header grid.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.33, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.33, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.33, GridUnitType.Star) });

                var lblBillDate = new Label { HorizontalOptions = LayoutOptions.Center };
                Grid.SetColumn(lblBillDate, 0);
                // The date binds with a day/month/year pattern. Day 5 of month 3 shows as 05/03
                // followed by the four-digit year.
                lblBillDate.SetBinding(Label.TextProperty, "BillDate", stringFormat: "{0:dd/MM/yyyy}");
                grid.Children.Add(lblBillDate);

                var lblBillAmount = new Label { HorizontalOptions = LayoutOptions.Start };
                Grid.SetColumn(lblBillAmount, 1);
                lblBillAmount.SetBinding(Label.TextProperty, "BillAmount");
                grid.Children.Add(lblBillAmount);

                // A nested two-column grid in the third cell holds the edit and delete icons side
                // by side.
                var grdButtons = new Grid { HorizontalOptions = LayoutOptions.Center };
                Grid.SetColumn(grdButtons, 2);
                grdButtons.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grdButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
                grdButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });

                var imgEdit = new Image
                {
                    Source = "Edit",
                    HorizontalOptions = LayoutOptions.Center,
                    HeightRequest = 20
                };
                Grid.SetRow(imgEdit, 0);
                Grid.SetColumn(imgEdit, 0);
                var editTap = new TapGestureRecognizer();
                // Inside a row the BindingContext is the sales item, so the command is read from
                // the page's BindingContext instead.
                editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditSalesPage", source: manufacturingPage));
                // The "." path passes the tapped row's item itself as the command parameter.
                editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                imgEdit.GestureRecognizers.Add(editTap);
                grdButtons.Children.Add(imgEdit);

                var imgDelete = new Image
                {
                    Source = "Bin",
                    HorizontalOptions = LayoutOptions.Center,
                    HeightRequest = 20
                };
                Grid.SetRow(imgDelete, 0);
                Grid.SetColumn(imgDelete, 1);
                var deleteTap = new TapGestureRecognizer();
                // The delete command resolves the same way as edit, from the page's BindingContext
                // with the row item as parameter.
                deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteSales", source: manufacturingPage));
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                imgDelete.GestureRecognizers.Add(deleteTap);
                grdButtons.Children.Add(imgDelete);

                // The button grid is added last, after both icons are attached, and goes in column
                // 2.
                grid.Children.Add(grdButtons);
                return grid;
            });
        }
    }
}
