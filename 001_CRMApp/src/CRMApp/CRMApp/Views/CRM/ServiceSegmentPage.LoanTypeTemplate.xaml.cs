/*
 * Builds, in code, the row template for a list of loan entries. Each item becomes a one-row grid
 * of four equal columns showing LoanType, then LoanAmount and NoOfLeftEMI read from the item's
 * nested FixedObligationTypesDTO, then a nested grid holding edit and delete icons. Tapping an
 * icon runs a command found on the BindingContext of ServiceSegmentData, with the tapped item
 * passed as the command parameter.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CRMApp.ViewModels.CRM;
using CRMApp.Models;

namespace CRMApp.Views
{
    public partial class ServiceSegmentPage : ContentPage
    {
        private DataTemplate CreateLoanTypeItemTemplate()
        {
            // The factory lambda runs once per item the list creates, so every row gets its own
            // controls and resolves bindings against its own item.
            return new DataTemplate(() =>
            {
                var itemGrid = new Grid();
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // Star widths are relative, so four columns of 0.25 each split the row into equal
                // quarters.
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });

                var loanTypeLabel = new Label { HorizontalOptions = LayoutOptions.Center };
                loanTypeLabel.SetBinding(Label.TextProperty, new Binding("LoanType"));
                Grid.SetRow(loanTypeLabel, 0);
                Grid.SetColumn(loanTypeLabel, 0);
                itemGrid.Children.Add(loanTypeLabel);

                var loanAmountLabel = new Label { HorizontalOptions = LayoutOptions.Start };
                // The dotted path reads LoanAmount from the nested object; if that object is null
                // the binding yields no text, so the label shows nothing.
                loanAmountLabel.SetBinding(Label.TextProperty, new Binding("FixedObligationTypesDTO.LoanAmount"));
                Grid.SetRow(loanAmountLabel, 0);
                Grid.SetColumn(loanAmountLabel, 1);
                itemGrid.Children.Add(loanAmountLabel);

                var leftEmiLabel = new Label { HorizontalOptions = LayoutOptions.Start };
                leftEmiLabel.SetBinding(Label.TextProperty, new Binding("FixedObligationTypesDTO.NoOfLeftEMI"));
                Grid.SetRow(leftEmiLabel, 0);
                Grid.SetColumn(leftEmiLabel, 2);
                itemGrid.Children.Add(leftEmiLabel);

                // This grid fills column 3, and its two equal columns split that quarter, so each
                // icon gets an eighth of the row width.
                var actionGrid = new Grid();
                Grid.SetRow(actionGrid, 0);
                Grid.SetColumn(actionGrid, 3);
                actionGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
                actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });

                var editImage = new Image
                {
                    Source = ImageSource.FromFile("Edit"),
                    HorizontalOptions = LayoutOptions.Center,
                    HeightRequest = 20
                };
                Grid.SetRow(editImage, 0);
                Grid.SetColumn(editImage, 0);
                var editTap = new TapGestureRecognizer();
                // Binding through ServiceSegmentData makes the command come from that element's
                // BindingContext rather than from the row's item.
                editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditLoanTypeData", source: ServiceSegmentData));
                // The "." path binds the whole item, so the command receives the row's data
                // object.
                editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                editImage.GestureRecognizers.Add(editTap);
                actionGrid.Children.Add(editImage);

                var deleteImage = new Image
                {
                    Source = ImageSource.FromFile("Bin"),
                    HorizontalOptions = LayoutOptions.Center,
                    HeightRequest = 20
                };
                Grid.SetRow(deleteImage, 0);
                Grid.SetColumn(deleteImage, 1);
                var deleteTap = new TapGestureRecognizer();
                // Same pattern as the edit icon, so the delete command also gets the row's item.
                deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteLoanTypeData", source: ServiceSegmentData));
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                deleteImage.GestureRecognizers.Add(deleteTap);
                actionGrid.Children.Add(deleteImage);

                // The row and column set on actionGrid earlier take effect here, when it joins the
                // outer grid.
                itemGrid.Children.Add(actionGrid);
                return itemGrid;
            });
        }
    }
}
