/*
 * Builds, in code, the row template for a list of income and inventory entries on the kirana
 * segment page. Each row is a four-column grid showing the entry's sale type and its A and C
 * values, plus an edit icon and a delete icon. Their taps run commands taken from the binding
 * context of KiranaSegmentData, and each command receives the tapped row's own item as its
 * parameter.
 */
using Plugin.Media;
using CRMApp.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DependencyService = Xamarin.Forms.DependencyService;
using Formatting = Newtonsoft.Json.Formatting;

namespace CRMApp.Views.CRM
{
    public partial class KiranaSegmentPage : ContentPage
    {
        /// <summary>
        /// The factory lambda runs once for each row the consuming list creates, so every row gets
        /// its own labels, images and gesture recognizers rather than sharing instances.
        /// </summary>
        private DataTemplate CreateIncomeInventoryRowTemplate()
        {
            return new DataTemplate(() =>
            {
                var rowGrid = new Grid();
                // Star sizes are proportional: the four 0.25 columns split the width evenly, and
                // with a single row the 0.1 star height still takes the whole row height.
                rowGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });

                var saleTypeLabel = new Label { HorizontalOptions = LayoutOptions.Center };
                Grid.SetColumn(saleTypeLabel, 0);
                // Paths resolve against the row's item, so that item needs properties named
                // ProductMonthlySaleType, A and C; a path that matches nothing leaves the label
                // empty.
                saleTypeLabel.SetBinding(Label.TextProperty, "ProductMonthlySaleType");
                rowGrid.Children.Add(saleTypeLabel);

                var valueALabel = new Label { HorizontalOptions = LayoutOptions.Start };
                Grid.SetColumn(valueALabel, 1);
                valueALabel.SetBinding(Label.TextProperty, "A");
                rowGrid.Children.Add(valueALabel);

                var valueCLabel = new Label { HorizontalOptions = LayoutOptions.Start };
                Grid.SetColumn(valueCLabel, 2);
                valueCLabel.SetBinding(Label.TextProperty, "C");
                rowGrid.Children.Add(valueCLabel);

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
                // The row's binding context is the entry, not the page's view model, so the
                // command path goes through KiranaSegmentData's BindingContext instead.
                editTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.EditIncomeInventoryData", source: KiranaSegmentData));
                // The "." path passes the whole row item as the parameter, so the handler knows
                // which entry to edit.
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
                deleteTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.DeleteIncomeInventoryData", source: KiranaSegmentData));
                // Same pattern as edit: the delete command receives the tapped entry itself.
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                deleteImage.GestureRecognizers.Add(deleteTap);
                actionGrid.Children.Add(deleteImage);

                // The action grid lands in column 3 because that column was set on it when it was
                // created.
                rowGrid.Children.Add(actionGrid);

                return rowGrid;
            });
        }
    }
}
