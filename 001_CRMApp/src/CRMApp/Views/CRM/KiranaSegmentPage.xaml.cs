/*
 * Builds, in code, one four-column row for a loan-type entry on the Kirana segment page: three
 * labels bound to the row's data and a pair of edit and delete icons. Display values come from the
 * row's own BindingContext, while both tap commands are looked up on the BindingContext of
 * KiranaSegmentData, so a tap sends the tapped row's item to commands held outside the row.
 */
namespace CRMApp.Views.CRM {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    public partial class KiranaSegmentPage : ContentPage {

        /// <summary>
        /// Every call creates a new Grid with new child controls, so no view is shared between
        /// calls.
        /// </summary>
        private View LoadLoanTypeTemplate () {
            var loanRow = new Grid ();
            loanRow.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
            // The four columns use equal star weights, so each gets a quarter of the width; the
            // ratio matters, not the 0.25 value itself.
            loanRow.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (0.25, GridUnitType.Star) });
            loanRow.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (0.25, GridUnitType.Star) });
            loanRow.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (0.25, GridUnitType.Star) });
            loanRow.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (0.25, GridUnitType.Star) });

            var loanTypeLabel = new Label { HorizontalOptions = LayoutOptions.Center };
            loanTypeLabel.SetBinding (Label.TextProperty, "LoanType");
            Grid.SetRow (loanTypeLabel, 0);
            Grid.SetColumn (loanTypeLabel, 0);
            loanRow.Children.Add (loanTypeLabel);

            var loanAmountLabel = new Label { HorizontalOptions = LayoutOptions.Start };
            // Amount and remaining-EMI paths go through the nested KiranaFixedOblTypesDTO object,
            // while LoanType is read directly from the row's data.
            loanAmountLabel.SetBinding (Label.TextProperty, "KiranaFixedOblTypesDTO.LoanAmount");
            Grid.SetRow (loanAmountLabel, 0);
            Grid.SetColumn (loanAmountLabel, 1);
            loanRow.Children.Add (loanAmountLabel);

            var leftEmiLabel = new Label { HorizontalOptions = LayoutOptions.Start };
            leftEmiLabel.SetBinding (Label.TextProperty, "KiranaFixedOblTypesDTO.NoOfLeftEMI");
            Grid.SetRow (leftEmiLabel, 0);
            Grid.SetColumn (leftEmiLabel, 2);
            loanRow.Children.Add (leftEmiLabel);

            // A nested grid fills the fourth column and splits it into two equal halves, one per
            // icon.
            var actionGrid = new Grid ();
            Grid.SetRow (actionGrid, 0);
            Grid.SetColumn (actionGrid, 3);
            actionGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
            actionGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (0.5, GridUnitType.Star) });
            actionGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (0.5, GridUnitType.Star) });

            var editImage = new Image {
                Source = ImageSource.FromFile ("Edit"),
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 20d
            };
            Grid.SetRow (editImage, 0);
            Grid.SetColumn (editImage, 0);
            var editTap = new TapGestureRecognizer ();
            // The command path starts at KiranaSegmentData rather than at the row, since the row's
            // BindingContext is the item and not the object that holds EditLoanTypeData.
            editTap.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("BindingContext.EditLoanTypeData", source: KiranaSegmentData));
            // Binding to "." passes the row's own BindingContext, the tapped loan item, as the
            // command parameter.
            editTap.SetBinding (TapGestureRecognizer.CommandParameterProperty, new Binding ("."));
            editImage.GestureRecognizers.Add (editTap);
            actionGrid.Children.Add (editImage);

            var deleteImage = new Image {
                Source = ImageSource.FromFile ("Bin"),
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 20d
            };
            Grid.SetRow (deleteImage, 0);
            Grid.SetColumn (deleteImage, 1);
            var deleteTap = new TapGestureRecognizer ();
            // Same wiring as edit, but bound to DeleteLoanTypeData.
            deleteTap.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("BindingContext.DeleteLoanTypeData", source: KiranaSegmentData));
            deleteTap.SetBinding (TapGestureRecognizer.CommandParameterProperty, new Binding ("."));
            deleteImage.GestureRecognizers.Add (deleteTap);
            actionGrid.Children.Add (deleteImage);

            loanRow.Children.Add (actionGrid);
            return loanRow;
        }

    }
}
