/*
 * Builds the manufacturing page, whose XAML-declared bindable layouts get their item templates
 * from code in the constructor. The hardware back button is suppressed. Liability rows show
 * tenure, outstanding amount and edit and delete icons. The icons' commands resolve against the
 * page's view model and receive the tapped row's item.
 */
using CRMApp.ViewModels.CRM;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CRMApp.Views.CRM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Manufacturing : ContentPage
    {
        public Manufacturing()
        {
            // This must run first because the stk layout fields are created by XAML loading.
            // Setting templates before it would dereference null fields.
            InitializeComponent();
            // Each layout renders its ItemsSource with its own template. Changing a layout's name
            // in XAML requires changing the matching line here.
            BindableLayout.SetItemTemplate(stkProducts, CreateProductItemTemplate());
            BindableLayout.SetItemTemplate(stkSales, CreateSalesTemplate());
            BindableLayout.SetItemTemplate(stkWages, CreateBillItemTemplate());
            BindableLayout.SetItemTemplate(stkRawMaterialProducts, CreateRawMaterialProductTemplate());
            BindableLayout.SetItemTemplate(stkSeasonality, CreateSeasonalityTemplate());
            BindableLayout.SetItemTemplate(stkFinished, CreateFinishedProductTemplate());
            BindableLayout.SetItemTemplate(stkLiabilities, CreateLiabilityItemTemplate());
            BindableLayout.SetItemTemplate(stkRawMaterials, CreateRawMaterialTemplate());
            BindableLayout.SetItemTemplate(stkSemiFinished, CreateSemiFinishedProductTemplate());
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the platform never pops the page
            // this way. Navigation away must come from the page's own controls.
            return true;
        }

        private DataTemplate CreateLiabilityItemTemplate()
        {
            // The factory runs once per rendered item, so every row gets its own fresh views and
            // gesture recognizers.
            return new DataTemplate(() =>
            {
                var itemGrid = new Grid();
                // With one row the star height takes the full height. Three equal 0.33 star widths
                // split the row into thirds.
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star) });
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.33, GridUnitType.Star) });
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.33, GridUnitType.Star) });
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.33, GridUnitType.Star) });

                var tenureLabel = new Label { HorizontalOptions = LayoutOptions.Center };
                // The path is relative to the row's BindingContext, which is the collection item.
                // It reads a nested DTO property.
                tenureLabel.SetBinding(Label.TextProperty, "objManufacturingFixedTypesDTO.Tenure");
                Grid.SetColumn(tenureLabel, 0);
                itemGrid.Children.Add(tenureLabel);

                var outstandingAmountLabel = new Label { HorizontalOptions = LayoutOptions.StartAndExpand };
                outstandingAmountLabel.SetBinding(Label.TextProperty, "objManufacturingFixedTypesDTO.OutstandingAmount");
                Grid.SetColumn(outstandingAmountLabel, 1);
                itemGrid.Children.Add(outstandingAmountLabel);

                var actionGrid = new Grid { HorizontalOptions = LayoutOptions.Center };
                Grid.SetColumn(actionGrid, 2);
                actionGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
                actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });

                var editImage = new Image
                {
                    Source = "Edit",
                    HorizontalOptions = LayoutOptions.Center,
                    HeightRequest = 15
                };
                Grid.SetRow(editImage, 0);
                Grid.SetColumn(editImage, 0);
                var editTap = new TapGestureRecognizer();
                // Setting source to the page makes the binding resolve on the page's
                // BindingContext rather than on the row item. This is how a row reaches a
                // view-model command.
                editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ManuFacturingLiabilitieAction", source: this));
                // The "." path passes the whole row item as the command parameter, which tells the
                // command which liability was tapped.
                editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                editImage.GestureRecognizers.Add(editTap);
                actionGrid.Children.Add(editImage);

                var deleteImage = new Image
                {
                    Source = "Bin",
                    HorizontalOptions = LayoutOptions.Center,
                    HeightRequest = 15
                };
                Grid.SetRow(deleteImage, 0);
                Grid.SetColumn(deleteImage, 1);
                var deleteTap = new TapGestureRecognizer();
                // Delete uses the same pattern, bound to the command name as written.
                deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteLiveStockLiabilitieAction", source: this));
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                deleteImage.GestureRecognizers.Add(deleteTap);
                actionGrid.Children.Add(deleteImage);

                itemGrid.Children.Add(actionGrid);
                return itemGrid;
            });
        }
    }
}
