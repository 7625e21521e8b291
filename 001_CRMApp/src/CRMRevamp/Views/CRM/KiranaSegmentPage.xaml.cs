/*
 * Defines a Xamarin.Forms page for a segment view. The constructor resolves the page's view model
 * from the XLabs container, passes it the page title in a parameter dictionary, and only then
 * makes it the binding context and loads the XAML. A private helper builds, in code, a row
 * template for bills: date, amount, and edit and delete icons. The icons' taps run commands found
 * on the KiranaSegmentData element's binding context, with the row's own item as the parameter.
 */
using CRMApp.ViewModels;
using CRMApp.ViewModels.CRM;
using Microcharts;
using Prism.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Ioc;
using NavigationParameters = System.Collections.Generic.Dictionary<string, object>;
namespace CRMApp.Views.CRM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KiranaSegmentPage : ContentPage
    {
        /// <summary>
        /// Created once per page instance in the constructor and used as the page's BindingContext
        /// for its whole life.
        /// </summary>
        private KiranaSegmentPageViewModel _viewModel;
        protected override void OnAppearing()
        {
        }
        public KiranaSegmentPage(string title)
        {
            // The view model gets the "Title" entry before BindingContext is set and before
            // InitializeComponent runs. XAML bindings therefore read a view model that has already
            // been given the title.
            _viewModel = Resolver.Resolve<KiranaSegmentPageViewModel>();
            NavigationParameters navigationParameters = new NavigationParameters();
            navigationParameters.Add("Title", title);
            _viewModel.OnAppearing(navigationParameters);
            BindingContext = _viewModel;
            InitializeComponent();
        }

        private DataTemplate CreateBillRowTemplate()
        {
            // The factory lambda runs once for each row the template is applied to. Each row gets
            // its own controls and gesture recognizers.
            return new DataTemplate(() =>
            {
                Grid rowGrid = new Grid();
                // With a single row, the 0.1 star weight still takes the full height.
                rowGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star) });
                // The three equal star weights of 0.33 split the width into thirds: date, amount,
                // actions.
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.33, GridUnitType.Star) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.33, GridUnitType.Star) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.33, GridUnitType.Star) });

                Label billDateLabel = new Label { HorizontalOptions = LayoutOptions.Center };
                Grid.SetColumn(billDateLabel, 0);
                // Shows BillDate as day, month and four-digit year, separated by slashes.
                billDateLabel.SetBinding(Label.TextProperty, new Binding("BillDate", stringFormat: "{0:dd/MM/yyyy}"));
                rowGrid.Children.Add(billDateLabel);

                Label billAmountLabel = new Label { HorizontalOptions = LayoutOptions.Start };
                Grid.SetColumn(billAmountLabel, 1);
                billAmountLabel.SetBinding(Label.TextProperty, "BillAmount");
                rowGrid.Children.Add(billAmountLabel);

                Grid actionGrid = new Grid { HorizontalOptions = LayoutOptions.Center };
                Grid.SetColumn(actionGrid, 2);
                actionGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // Two equal 0.5 star columns split the actions cell into halves, edit on the left
                // and delete on the right.
                actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
                actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });

                Image editImage = new Image
                {
                    Source = "Edit",
                    HorizontalOptions = LayoutOptions.Center,
                    HeightRequest = 20d
                };
                Grid.SetRow(editImage, 0);
                Grid.SetColumn(editImage, 0);
                TapGestureRecognizer editTap = new TapGestureRecognizer();
                // The row's BindingContext is the bill item, not the view model. The command path
                // therefore reaches through KiranaSegmentData's BindingContext to find
                // EditSalesSegData.
                editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditSalesSegData", source: KiranaSegmentData));
                // "." binds to the row's whole item, so the command receives the tapped bill
                // itself.
                editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                editImage.GestureRecognizers.Add(editTap);
                actionGrid.Children.Add(editImage);

                Image deleteImage = new Image
                {
                    Source = "Bin",
                    HorizontalOptions = LayoutOptions.Center,
                    HeightRequest = 20d
                };
                Grid.SetRow(deleteImage, 0);
                Grid.SetColumn(deleteImage, 1);
                TapGestureRecognizer deleteTap = new TapGestureRecognizer();
                // Resolved the same way as the edit command, so DeleteSalesSegData also receives
                // the tapped row item.
                deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteSalesSegData", source: KiranaSegmentData));
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                deleteImage.GestureRecognizers.Add(deleteTap);
                actionGrid.Children.Add(deleteImage);

                rowGrid.Children.Add(actionGrid);
                return rowGrid;
            });
        }
    }
}
