/*
 * Builds one row view for a list template: a centered label bound to the item's SeasonilityType
 * beside an edit icon whose tap runs an edit command for that item.
 */
using Xamarin.Forms;

namespace CRMApp.Views.CRM
{
	public partial class KiranaSegmentPage : ContentPage
	{
		private View LoadDataTemplate()
		{
			var root = new Grid();
			root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star) });
			root.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
			root.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });

			var seasonalityLabel = new Label
			{
				HorizontalOptions = LayoutOptions.Center
			};
			Grid.SetColumn(seasonalityLabel, 0);
			seasonalityLabel.SetBinding(Label.TextProperty, "SeasonilityType");
			root.Children.Add(seasonalityLabel);

			var editImage = new Image
			{
				Source = "Edit.png",
				HeightRequest = 10d,
				HorizontalOptions = LayoutOptions.Start
			};
			Grid.SetColumn(editImage, 1);

			var editTap = new TapGestureRecognizer();
			// The command is read from KiranaSegmentData's BindingContext instead of the row's own
			// item, so the rows share one EditSeasonality command.
			editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditSeasonality", source: KiranaSegmentData));
			// Binding to "." passes the row's own item as the parameter, so the command knows
			// which entry was tapped.
			editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
			editImage.GestureRecognizers.Add(editTap);
			root.Children.Add(editImage);

			return root;
		}
	}
}
