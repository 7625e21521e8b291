/*
 * Builds the rows of this page's repeating lists in code rather than XAML. The constructor loads
 * the XAML and then gives each of four named bindable stacks its item template. The business
 * inventory row is a four-column grid showing Particulars, Quantity and Purchase, followed by an
 * edit icon and a delete icon. Tapping either icon runs a command on the page's binding context
 * and passes that row's item as the parameter.
 */
using CRMApp.CustomControls;
using CRMApp.ViewModels.CRM;
using Prism.Navigation;
using Telerik.XamarinForms.DataGrid;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CRMApp.UtilityComponents;
namespace CRMApp.Views.CRM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KiranaSegmentPage : ContentPage
    {
        public KiranaSegmentPage()
        {
            // Must run first, because it assigns the named stack fields that the template calls
            // below use.
            InitializeComponent();
            BindableLayout.SetItemTemplate(stkBusinessInventory, CreateSegmentRowTemplate());
            BindableLayout.SetItemTemplate(stkIncomeInventory, CreateIncomeInventoryRowTemplate());
            BindableLayout.SetItemTemplate(stkPurchases, CreatePurchaseSegmentRowTemplate());
            // The method is passed as a factory, so the DataTemplate calls it once for each item
            // to create that item's view.
            BindableLayout.SetItemTemplate(stkLoanTypes, new DataTemplate(LoadLoanTypeTemplate));

        }

        private DataTemplate CreateSegmentRowTemplate()
        {
            // The lambda runs once per item, so each row gets its own grid and no views are shared
            // between rows.
            return new DataTemplate(() =>
            {
                var rowGrid = new Grid();
                // With only one row, this star value just fills the available height, so the 0.1
                // matters only relative to other rows.
                rowGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star) });
                // Four equal star columns split the width evenly; for example, 400 units of width
                // gives 100 per column.
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });

                var particularsLabel = new Label { HorizontalOptions = LayoutOptions.Center };
                Grid.SetColumn(particularsLabel, 0);
                // The path resolves against the row item, which BindableLayout sets as each row's
                // BindingContext.
                particularsLabel.SetBinding(Label.TextProperty, "Particulars");
                rowGrid.Children.Add(particularsLabel);

                var quantityLabel = new Label { HorizontalOptions = LayoutOptions.Start };
                Grid.SetColumn(quantityLabel, 1);
                quantityLabel.SetBinding(Label.TextProperty, "Quantity");
                rowGrid.Children.Add(quantityLabel);

                var purchaseLabel = new Label { HorizontalOptions = LayoutOptions.Start };
                Grid.SetColumn(purchaseLabel, 2);
                purchaseLabel.SetBinding(Label.TextProperty, "Purchase");
                rowGrid.Children.Add(purchaseLabel);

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
                // Using the page as the source makes the command come from the page's
                // BindingContext rather than from the row item. The "." parameter passes the row
                // item itself to that command.
                editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditBusinessInventoryData", source: this));
                editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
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
                // This follows the same routing as edit: a page-level command receives the tapped
                // row's item.
                deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteBusinessInventoryData", source: this));
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                deleteImage.GestureRecognizers.Add(deleteTap);
                actionGrid.Children.Add(deleteImage);

                // The action grid goes into column 3, so the two icons share that last quarter of
                // the row.
                rowGrid.Children.Add(actionGrid);
                return rowGrid;
            });
        }
    }
}
