/*
 * Builds in code the visual template for one row of a service segment list, as a three-column grid
 * bound to an item's data. The first two columns show the item's Items and NoofUnitProducedPerDay
 * values through bindings on the row's binding context. The third column holds a nested grid with
 * an Edit image and a Bin image. Tapping either image runs a command taken from the binding
 * context of the page element named ServiceSegmentData, and passes the row's own item as the
 * parameter.
 */
using Xamarin.Forms;

namespace CRMApp.Views
{
    public partial class ServiceSegmentPage : ContentPage
    {
        private Grid LoadDataTemplate()
        {
            var grid1 = new Grid();

            // The single row uses star sizing; because it is the only star row, it takes all
            // available height whatever its factor.
            var rowdef0 = new RowDefinition();
            rowdef0.SetValue(RowDefinition.HeightProperty, new GridLengthTypeConverter().ConvertFromInvariantString("0.1*"));
            grid1.RowDefinitions.Add(rowdef0);

            // The three star widths add up to 1.0, so each column gets that share of the width: on
            // 500 units, 170, 190 and 140.
            var coldef0 = new ColumnDefinition();
            coldef0.SetValue(ColumnDefinition.WidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString("0.34*"));
            grid1.ColumnDefinitions.Add(coldef0);

            var coldef1 = new ColumnDefinition();
            coldef1.SetValue(ColumnDefinition.WidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString("0.38*"));
            grid1.ColumnDefinitions.Add(coldef1);

            var coldef2 = new ColumnDefinition();
            coldef2.SetValue(ColumnDefinition.WidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString("0.28*"));
            grid1.ColumnDefinitions.Add(coldef2);

            var label0 = new Label();
            {
                // The first column centres its value, while the second starts at the left edge.
                label0.SetValue(Grid.ColumnProperty, 0);
                label0.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
                label0.SetBinding(Label.TextProperty, new Binding("Items"));
            }
            grid1.Children.Add(label0);

            var label1 = new Label();
            {
                label1.SetValue(Grid.ColumnProperty, 1);
                label1.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
                label1.SetBinding(Label.TextProperty, new Binding("NoofUnitProducedPerDay"));
            }
            grid1.Children.Add(label1);

            // This nested grid fills the third column and lays the two action icons side by side.
            var grid0 = new Grid();
            {
                grid0.SetValue(Grid.ColumnProperty, 2);
                grid0.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);

                var rowdef1 = new RowDefinition();
                // An auto height fits the row to its tallest child, which here is each
                // 20-unit-high icon.
                rowdef1.SetValue(RowDefinition.HeightProperty, new GridLengthTypeConverter().ConvertFromInvariantString("auto"));
                grid0.RowDefinitions.Add(rowdef1);

                // Two 0.5* columns split the outer third column equally, with one icon in each
                // half.
                var coldef3 = new ColumnDefinition();
                coldef3.SetValue(ColumnDefinition.WidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString("0.5*"));
                grid0.ColumnDefinitions.Add(coldef3);

                var coldef4 = new ColumnDefinition();
                coldef4.SetValue(ColumnDefinition.WidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString("0.5*"));
                grid0.ColumnDefinitions.Add(coldef4);

                var image0 = new Image();
                {
                    // The converter turns the plain name into an image source, so the image is
                    // resolved by name on each platform.
                    image0.SetValue(Image.SourceProperty, new ImageSourceConverter().ConvertFromInvariantString("Edit"));
                    image0.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
                    image0.SetValue(Image.HeightRequestProperty, 20d);
                    image0.SetValue(Grid.RowProperty, 0);
                    image0.SetValue(Grid.ColumnProperty, 0);
                    {
                        // Each recognizer sits in its own block, so the gestureRecognizer and
                        // source names can be declared again for the second image.
                        var gestureRecognizer = new TapGestureRecognizer();
                        var source = this.FindByName<object>("ServiceSegmentData");
                        // The command comes from the named element's binding context, not from the
                        // row item, so the page-level view model handles the edit.
                        gestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditServiceIncomeEstimation", source: source));
                        // Binding "." passes the whole row item as the parameter, so the command
                        // knows which entry was tapped.
                        gestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                        image0.GestureRecognizers.Add(gestureRecognizer);
                    }
                }

                grid0.Children.Add(image0);

                var image1 = new Image();
                {
                    image1.SetValue(Image.SourceProperty, new ImageSourceConverter().ConvertFromInvariantString("Bin"));
                    image1.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
                    image1.SetValue(Image.HeightRequestProperty, 20d);
                    image1.SetValue(Grid.RowProperty, 0);
                    image1.SetValue(Grid.ColumnProperty, 1);
                    {
                        var gestureRecognizer = new TapGestureRecognizer();
                        var source = this.FindByName<object>("ServiceSegmentData");
                        // Same wiring as the edit icon, but bound to the delete command.
                        gestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteServiceIncomeEstimation", source: source));
                        gestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                        image1.GestureRecognizers.Add(gestureRecognizer);
                    }
                }

                grid0.Children.Add(image1);
            }

            grid1.Children.Add(grid0);

            return grid1;
        }
    }
}
