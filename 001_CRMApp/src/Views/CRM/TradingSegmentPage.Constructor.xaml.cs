/*
 * Builds a page whose four bindable stacks each get an item template, three from helper methods
 * and the loan-type one from a row factory defined here. Each loan-type row shows three bound
 * values plus edit and delete icons, and tapping an icon sends the row's item to a command on the
 * page-level view model.
 */
using CRMApp.ViewModels.CRM;
using CRMApp.ViewModels;
using System;
using Xamarin.Forms;

namespace CRMApp.Views.CRM
{
    public partial class TradingSegmentPage : ContentPage
    {
        public TradingSegmentPage()
        {
            // This must run before the template calls, because it assigns the named stacks they
            // use.
            InitializeComponent();
            BindableLayout.SetItemTemplate(stkSales, CreateIncomeSalesItemTemplate());
            BindableLayout.SetItemTemplate(stkPurchases, CreatePurchaseRowTemplate());
            BindableLayout.SetItemTemplate(stkSeasonality, CreateSeasonalityTemplate());
            // The factory is called once per bound item, so each loan-type row gets its own grid
            // and controls.
            BindableLayout.SetItemTemplate(stkLoanTypes, new DataTemplate(CreateLoanTypeRow));
        }


        public void StartEdit(object sender, EventArgs e)
        {
            // The BindingContext must be a TradingSegmentPageViewModel, or the cast throws before
            // InIt runs.
            var Viewmodel = (TradingSegmentPageViewModel)BindingContext;
            Viewmodel.InIt();
        }

        /// <summary>
        /// Rows bind relative to the list item, so paths like TradingFixedOblTypesDTO.LoanAmount
        /// resolve on each item.
        /// </summary>
        private object CreateLoanTypeRow()
        {
            var rowGrid = new Grid();
            rowGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // The four 0.25-star columns share the width equally, a quarter each.
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });

            var loanTypeLabel = new Label { HorizontalOptions = LayoutOptions.Center };
            loanTypeLabel.SetBinding(Label.TextProperty, "LoanType");
            rowGrid.Children.Add(loanTypeLabel, 0, 0);

            var loanAmountLabel = new Label { HorizontalOptions = LayoutOptions.Start };
            loanAmountLabel.SetBinding(Label.TextProperty, "TradingFixedOblTypesDTO.LoanAmount");
            rowGrid.Children.Add(loanAmountLabel, 1, 0);

            var leftEmiLabel = new Label { HorizontalOptions = LayoutOptions.Start };
            leftEmiLabel.SetBinding(Label.TextProperty, "TradingFixedOblTypesDTO.NoOfLeftEMI");
            rowGrid.Children.Add(leftEmiLabel, 2, 0);

            var actionGrid = new Grid();
            actionGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
            actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });

            var editImage = new Image
            {
                Source = "Edit",
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 20d
            };
            var editTap = new TapGestureRecognizer();
            // The row's own BindingContext is the item, so the command is looked up on the
            // BindingContext of TradingSegmentData instead.
            editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditLoanTypeData", source: TradingSegmentData));
            // The "." path passes the whole row item as the command parameter.
            editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            editImage.GestureRecognizers.Add(editTap);
            actionGrid.Children.Add(editImage, 0, 0);

            var deleteImage = new Image
            {
                Source = "Bin",
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 20d
            };
            var deleteTap = new TapGestureRecognizer();
            deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteLoanTypeData", source: TradingSegmentData));
            deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            deleteImage.GestureRecognizers.Add(deleteTap);
            actionGrid.Children.Add(deleteImage, 1, 0);

            // The edit and delete icons sit in the fourth quarter, each taking half of it.
            rowGrid.Children.Add(actionGrid, 3, 0);

            return rowGrid;
        }
    }
}
