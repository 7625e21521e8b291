using CRMApp.FreshMvvm;
using CRMApp.ViewModels.CRMViewModels;
using System;
using Xamarin.Forms;

namespace CRMApp.Views.CRM
{
    public partial class IncomePage : ContentPage
    {
        private SupportReferenceViewModel _supportReferenceViewModel;
        IncomeViewModel _incomeViewModel;
        private int _buttonIndex;
        private int _selectedIndex;
        public IncomePage()
        {
            InitializeComponent();
            _supportReferenceViewModel = new SupportReferenceViewModel();
            _incomeViewModel = new IncomeViewModel();
            // The list's pull-to-refresh and item tap both run commands on the IncomeViewModel
            // created just above, so the list and the handlers below act on one shared instance.
            LvIncomeList.RefreshCommand = _incomeViewModel.RefreshCommand;
            LvIncomeList.TapCommand = _incomeViewModel.PersonalItemCommand;

        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Loading runs only while the list is empty, so coming back to the page keeps rows
            // already loaded instead of fetching them again; the constant is passed as the command
            // parameter.
            if (_incomeViewModel.IncomeList.Count <= 0)
            {
                 _incomeViewModel.SupportReferenceCommand.Execute(Helpers.Constants.InvoiceProcess);
            }
        }

        #region Database Access
        /// <summary>
        /// Does the same work as the list's own RefreshCommand, with no parameter.
        /// </summary>
        private void LvMessageRefresh(object sender, EventArgs e)
        {
            _incomeViewModel.RefreshCommand.Execute(null);
        }
        #endregion

        private async void LvInvoicePopUpMenu(object sender, XLabs.EventArgs<UtilityComponents.ToolbarItem> e)
        {
        }

        /// <summary>
        /// Builds each row as a grid of reference id, name, an edit icon and a delete icon, with
        /// the icons' taps bound to page-level commands.
        /// </summary>
        private DataTemplate CreateIncomeItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Padding = new Thickness(10),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand
                };
                // Only one row is defined, so every child sits in row 0 and only the column
                // setting places it.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star) });
                // The four 0.25-star columns share the width equally: on a 400-unit row less 20
                // units of padding, each column gets 95 units.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });

                var referenceLabel = new Label { HorizontalOptions = LayoutOptions.Center };
                referenceLabel.SetBinding(Label.TextProperty, new Binding("LeadReferenceId"));
                // No column is set here, so the label takes the default, column 0.
                grid.Children.Add(referenceLabel);

                var nameLabel = new Label { HorizontalOptions = LayoutOptions.Center };
                nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
                Grid.SetColumn(nameLabel, 1);
                grid.Children.Add(nameLabel);

                var editImage = new Image
                {
                    Source = ImageSource.FromFile("Edit"),
                    HeightRequest = 15,
                    HorizontalOptions = LayoutOptions.End
                };
                Grid.SetColumn(editImage, 2);
                var editTap = new TapGestureRecognizer();
                // The source is the page, so the path resolves against the page's BindingContext
                // rather than the row's data item, where this command would not be found; the "."
                // parameter hands the tapped item to the command.
                editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PersonalEditCommand", source: this));
                editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                editImage.GestureRecognizers.Add(editTap);
                grid.Children.Add(editImage);

                var deleteImage = new Image
                {
                    Source = ImageSource.FromFile("Bin"),
                    HorizontalOptions = LayoutOptions.Center,
                    HeightRequest = 15
                };
                Grid.SetColumn(deleteImage, 3);
                var deleteTap = new TapGestureRecognizer();
                // Same binding pattern as the edit icon, so the delete command receives the row's
                // item as its parameter.
                deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PersonalDeleteCommand", source: this));
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                deleteImage.GestureRecognizers.Add(deleteTap);
                grid.Children.Add(deleteImage);

                return grid;
            });
        }
    }
}
