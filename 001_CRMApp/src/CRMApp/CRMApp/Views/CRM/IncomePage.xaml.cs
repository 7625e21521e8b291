/*
 * Builds, in code, the layout for one item row: a single-row grid of four equal columns showing
 * the item's LeadReferenceId and Name, followed by edit and delete icons. Each icon's tap runs a
 * command found on the page's BindingContext and passes the row's own item as the parameter, so
 * one page-level command serves every row.
 */
namespace CRMApp.Views.CRM
{
    using Xamarin.Forms;

    public partial class IncomePage : ContentPage
    {
        private object LoadDataTemplate()
        {
            var grid = new Grid
            {
                Padding = new Thickness(10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            // Each column gets 0.25 star, so the four split the width evenly; the lone row takes
            // all star height whatever its factor.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });

            var referenceLabel = new Label { HorizontalOptions = LayoutOptions.Center };
            referenceLabel.SetBinding(Label.TextProperty, "LeadReferenceId");
            // No column is set here, so the label stays in the default column 0.
            grid.Children.Add(referenceLabel);

            var nameLabel = new Label { HorizontalOptions = LayoutOptions.Center };
            nameLabel.SetBinding(Label.TextProperty, "Name");
            Grid.SetColumn(nameLabel, 1);
            grid.Children.Add(nameLabel);

            var editImage = new Image
            {
                Source = "Edit",
                HeightRequest = 15d,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetColumn(editImage, 2);
            var editTap = new TapGestureRecognizer();
            // The source is the page, not the row item, so the path climbs to the page's
            // BindingContext to reach the command.
            editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SupplierEditCommand", source: this));
            // A path of "." passes the whole row item, such as a supplier, as the command
            // parameter.
            editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            editImage.GestureRecognizers.Add(editTap);
            grid.Children.Add(editImage);

            var deleteImage = new Image
            {
                Source = "Bin",
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 15d
            };
            Grid.SetColumn(deleteImage, 3);
            var deleteTap = new TapGestureRecognizer();
            // Same pattern as the edit icon, pointing at the delete command in column 3.
            deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SupplierDeleteCommand", source: this));
            deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            deleteImage.GestureRecognizers.Add(deleteTap);
            grid.Children.Add(deleteImage);

            return grid;
        }
    }
}
