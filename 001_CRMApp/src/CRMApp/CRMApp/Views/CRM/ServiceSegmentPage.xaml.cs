/*
 * Builds the per-row template for the service segment list. Each row is a one-row grid: three
 * labels bound to the row item's Items, Quantity and PurchasePrice, and a nested grid holding edit
 * and delete icons. Tapping an icon runs the EditServiceInventory or DeleteServiceInventory
 * command, taken from the binding context of ServiceSegmentData, with the tapped row's item as the
 * parameter.
 */
using Xamarin.Forms;

namespace CRMApp.Views
{
	public partial class ServiceSegmentPage : ContentPage
	{

        /// <summary>
        /// Returns a template rather than a view, so each list row gets its own set of controls.
        /// </summary>
        private DataTemplate CreateServiceSegmentTemplate ()
		{
            // The factory lambda runs once for every row created, so no control is shared between
            // rows.
            return new DataTemplate(() =>
            {
                // Star widths are relative to their total of 0.89. The first column gets about
                // 0.23/0.89 ≈ 26% of the width and each of the others about 25%.
                Grid CustomerServiceDataOuter = new Grid()
                {
                    RowDefinitions =
                            {
                                    new RowDefinition() { Height = new GridLength(0.1, GridUnitType.Star) },
                            },
                    ColumnDefinitions =
                            {
                                    new ColumnDefinition() { Width = new GridLength(0.23, GridUnitType.Star) },
                                    new ColumnDefinition() { Width = new GridLength(0.22, GridUnitType.Star) },
                                    new ColumnDefinition() { Width = new GridLength(0.22, GridUnitType.Star) },
                                    new ColumnDefinition() { Width = new GridLength(0.22, GridUnitType.Star) }
                            },
                };

                Label CustomerServiceType = new Label() { HorizontalOptions = LayoutOptions.Center };
                // Relative paths resolve against the row's binding context, which is the list item
                // for that row.
                CustomerServiceType.SetBinding(Label.TextProperty, "Items");
                CustomerServiceDataOuter.Children.Add(CustomerServiceType);
                Grid.SetColumn(CustomerServiceType, 0);
                Grid.SetRow(CustomerServiceType, 0);

                Label CustomerServiceCoverage = new Label() { HorizontalOptions = LayoutOptions.Start };
                CustomerServiceCoverage.SetBinding(Label.TextProperty, "Quantity");
                CustomerServiceDataOuter.Children.Add(CustomerServiceCoverage);
                Grid.SetColumn(CustomerServiceCoverage, 1);
                Grid.SetRow(CustomerServiceCoverage, 0);

                Label CustomerServiceStartDate = new Label() { HorizontalOptions = LayoutOptions.Start };
                CustomerServiceStartDate.SetBinding(Label.TextProperty, "PurchasePrice");
                CustomerServiceDataOuter.Children.Add(CustomerServiceStartDate);
                Grid.SetColumn(CustomerServiceStartDate, 2);
                Grid.SetRow(CustomerServiceStartDate, 0);

                // The icon pair shares column 3 of the outer grid, split evenly into two halves.
                // The Auto row height lets the icons' 20-unit height request decide the row
                // height.
                Grid CustomerServiceData = new Grid()
                {
                    HorizontalOptions = LayoutOptions.Start,
                    ColumnDefinitions =
                                {
                                        new ColumnDefinition() { Width = new GridLength(0.5, GridUnitType.Star) },
                                        new ColumnDefinition() { Width = new GridLength(0.5, GridUnitType.Star) }
                                },

                    RowDefinitions =
                                {
                                        new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) },

                                },
                };
                // The converter turns the string into an image source, so the image is looked up
                // by the name "Edit".
                Image Edit = new Image() { Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("Edit"), HeightRequest = 20, HorizontalOptions = LayoutOptions.Start };
                TapGestureRecognizer EditTap = new TapGestureRecognizer();
                // Setting the source makes the path resolve against ServiceSegmentData instead of
                // the row item. The command therefore comes from that element's binding context,
                // while each row still has its own item.
                EditTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditServiceInventory", source: ServiceSegmentData));
                // The "." path passes the whole row item, so the command knows which entry was
                // tapped.
                EditTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                Edit.GestureRecognizers.Add(EditTap);
                CustomerServiceData.Children.Add(Edit);
                Grid.SetColumn(Edit, 0);
                Grid.SetRow(Edit, 0);

                Image Cancel = new Image() { Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("Bin"), HeightRequest = 20, HorizontalOptions = LayoutOptions.Start };
                TapGestureRecognizer CancelTap = new TapGestureRecognizer();
                // Built the same way as the edit tap, but it targets the delete command and sits
                // in the second half.
                CancelTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteServiceInventory", source: ServiceSegmentData));
                CancelTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                Cancel.GestureRecognizers.Add(CancelTap);
                CustomerServiceData.Children.Add(Cancel);
                Grid.SetColumn(Cancel, 1);
                Grid.SetRow(Cancel, 0);

                CustomerServiceDataOuter.Children.Add(CustomerServiceData);
                Grid.SetColumn(CustomerServiceData, 3);
                Grid.SetRow(CustomerServiceData, 0);

                // The outer grid is the root view returned for each row.
                return CustomerServiceDataOuter;
        });
        }
    }
}
