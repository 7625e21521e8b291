/*
 * Builds a trading segment list page from its XAML and supplies a row template for its items.
 * __InitComponentRuntime loads the markup and stores the page element named "TradingSegmentData".
 * CreateTradingSegmentItemTemplate returns a DataTemplate whose rows show three bound values
 * beside edit and delete icons. The icons' taps run commands taken from that stored page's
 * BindingContext, so the field must be set before any row is built.
 */
#pragma warning disable 105
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CRMApp.CustomControls;
using CRMApp.Models;
using CRMApp.ViewModels;
using CRMApp.Views;
using CRMApp.Services;
using CRMApp.ViewModels.CRM;
using CRMApp.Views.CRM;
using CRMApp.ViewModels.Masters;
using CRMApp.Views.Masters;
using CRMApp.Views.TempPages;
using CRMApp.ViewModels.TempPages;
using CRMApp.CustomControls;
using CRMApp.UtilityComponents;
using CRMApp.Controls;
using CRMApp.BindingInterfaces;
using CRMApp.ViewComponents;
using CRMApp.Effects;

#pragma warning restore 105
namespace CRMApp.Views.CRM {
    [Xamarin.Forms.Xaml.XamlFilePathAttribute("Views\\CRM\\TradingSegmentPage.xaml")]
    public partial class TradingSegmentPage : Xamarin.Forms.ContentPage {
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Xamarin.Forms.ContentPage TradingSegmentData;
        
        /// <summary>
        /// Loading the XAML has to come first, because the name lookup that follows can only find
        /// elements the markup has already created.
        /// </summary>
        private void __InitComponentRuntime() {
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(TradingSegmentPage));
            TradingSegmentData = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.ContentPage>(this, "TradingSegmentData");
        }

        /// <summary>
        /// Each time the template makes a row, the lambda builds a new grid and reads the
        /// TradingSegmentData field at that moment, not when this method is called.
        /// </summary>
        private DataTemplate CreateTradingSegmentItemTemplate() {
            return new DataTemplate(() => {
                var itemGrid = new Grid();
                // There is only one star row, so it takes all the row's height whatever its 0.1
                // weight.
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star) });
                // Star weights are relative, so the four 0.25 columns split the width evenly: a
                // 400-unit row gives each column 100.
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });

                var particularsLabel = new Label { HorizontalOptions = LayoutOptions.Center };
                Grid.SetColumn(particularsLabel, 0);
                // The label's text binds to the row item's Particulars property, because the row's
                // BindingContext is that item.
                particularsLabel.SetBinding(Label.TextProperty, "Particulars");
                itemGrid.Children.Add(particularsLabel);

                var quantityLabel = new Label { HorizontalOptions = LayoutOptions.Center };
                Grid.SetColumn(quantityLabel, 1);
                quantityLabel.SetBinding(Label.TextProperty, "Quantity");
                itemGrid.Children.Add(quantityLabel);

                var purchaseLabel = new Label { HorizontalOptions = LayoutOptions.Center };
                Grid.SetColumn(purchaseLabel, 2);
                purchaseLabel.SetBinding(Label.TextProperty, "Purchase");
                itemGrid.Children.Add(purchaseLabel);

                // The last quarter is split again in two equal halves: a 100-unit cell gives each
                // icon 50.
                var actionsGrid = new Grid { HorizontalOptions = LayoutOptions.Center };
                Grid.SetColumn(actionsGrid, 3);
                actionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
                actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });

                var editImage = new Image {
                    Source = ImageSource.FromFile("Edit"),
                    HorizontalOptions = LayoutOptions.Center,
                    HeightRequest = 20d
                };
                Grid.SetColumn(editImage, 0);
                Grid.SetRow(editImage, 0);
                var editTap = new TapGestureRecognizer();
                // A row's BindingContext is its item, so the command path goes through the named
                // page to reach the page-level edit command.
                editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditBusinessInventory", source: TradingSegmentData));
                // The "." path passes the whole row item as the command parameter, so the command
                // knows which row was tapped.
                editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                editImage.GestureRecognizers.Add(editTap);
                actionsGrid.Children.Add(editImage);

                var deleteImage = new Image {
                    Source = ImageSource.FromFile("Bin"),
                    HorizontalOptions = LayoutOptions.Center,
                    HeightRequest = 20d
                };
                Grid.SetColumn(deleteImage, 1);
                Grid.SetRow(deleteImage, 0);
                var deleteTap = new TapGestureRecognizer();
                // Delete uses the same pattern as edit: the command comes from the page's
                // BindingContext and the row item is the parameter.
                deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteBusinessInventory", source: TradingSegmentData));
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                deleteImage.GestureRecognizers.Add(deleteTap);
                actionsGrid.Children.Add(deleteImage);

                // The actions grid joins the row last, in column 3, next to the three value
                // labels.
                itemGrid.Children.Add(actionsGrid);
                return itemGrid;
            });
        }
    }
}
