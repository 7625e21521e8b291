/*
 * Builds the template for each seasonality row: a two-column grid with the item's seasonality type
 * on the left and an edit icon on the right, whose tap runs a command from the page's
 * TradingSegmentData view model, passing the tapped item.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CRMApp.ViewModels.CRM;
using Prism.Mvvm;
using Microcharts;
using CRMApp.ViewComponents;
using SkiaSharp;
using Xamarin.Essentials;
using Microcharts.Forms;
using CRMApp.Models;

namespace CRMApp.Views.CRM
{
    public partial class TradingSegmentPage : ContentPage
    {
        private DataTemplate CreateSeasonalityTemplate()
        {
            // The factory runs once per displayed item, so each row gets its own grid, label and
            // tap recognizer.
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });

                var seasonalityLabel = new Label { HorizontalOptions = LayoutOptions.Center };
                Grid.SetColumn(seasonalityLabel, 0);
                // The path must match the item's property spelling exactly, or the label stays
                // blank.
                seasonalityLabel.SetBinding(Label.TextProperty, new Binding("SeasonilityType"));
                grid.Children.Add(seasonalityLabel);

                var editImage = new Image
                {
                    Source = "Edit",
                    HeightRequest = 10,
                    HorizontalOptions = LayoutOptions.Start
                };
                Grid.SetColumn(editImage, 1);

                var editTap = new TapGestureRecognizer();
                // The row's context is the item, so the command comes from TradingSegmentData's
                // BindingContext instead.
                editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditTSeasonality", source: TradingSegmentData));
                // The "." path passes the whole row item, telling the command which entry to edit.
                editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                editImage.GestureRecognizers.Add(editTap);
                grid.Children.Add(editImage);

                return grid;
            });
        }
    }
}
