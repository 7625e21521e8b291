/*
 * Builds, in code, the row template for the Manufacturing page's list of purchase bills. Each row
 * has three equal columns: the bill date, the bill amount, and edit and delete icons. Tapping an
 * icon runs a command taken from the page's BindingContext and passes the row's own data item. The
 * page has to be found before the icons are built, because their command bindings use it as their
 * source.
 */
namespace CRMApp.Views.CRM
{
	using System.Linq;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;

	[XamlFilePath("Views\\CRM\\Manufacturing.xaml")]
	public partial class Manufacturing : ContentPage
	{
		private sealed partial class gc
		{
			internal object LoadDataTemplate()
			{
				// page stays null when parentValues is null or holds no Manufacturing instance.
				var page = parentValues?.OfType<Manufacturing>().FirstOrDefault();

				var rowGrid = new Grid();
				// Star weights are relative, so three 0.33 columns split the width into equal
				// thirds.
				rowGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star) });
				rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.33, GridUnitType.Star) });
				rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.33, GridUnitType.Star) });
				rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.33, GridUnitType.Star) });

				var billDateLabel = new Label { HorizontalOptions = LayoutOptions.Center };
				Grid.SetColumn(billDateLabel, 0);
				// Shows the date as day/month/year, with a two-digit day and month and a
				// four-digit year.
				billDateLabel.SetBinding(Label.TextProperty, new Binding("BillDate", stringFormat: "{0:dd/MM/yyyy}"));
				rowGrid.Children.Add(billDateLabel);

				var billAmountLabel = new Label { HorizontalOptions = LayoutOptions.Start };
				Grid.SetColumn(billAmountLabel, 1);
				billAmountLabel.SetBinding(Label.TextProperty, new Binding("BillAmount"));
				rowGrid.Children.Add(billAmountLabel);

				var actionsGrid = new Grid { HorizontalOptions = LayoutOptions.Center };
				Grid.SetColumn(actionsGrid, 2);
				actionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				// Two equal star columns give the edit icon and the bin icon half each.
				actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
				actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });

				actionsGrid.Children.Add(CreateActionImage("Edit", 0, "BindingContext.EditPurchase", page));
				actionsGrid.Children.Add(CreateActionImage("Bin", 1, "BindingContext.DeletePurchase", page));

				rowGrid.Children.Add(actionsGrid);
				return rowGrid;
			}

			private static Image CreateActionImage(string icon, int column, string commandPath, Manufacturing page)
			{
				var image = new Image
				{
					Source = icon,
					HorizontalOptions = LayoutOptions.Center,
					HeightRequest = 20
				};
				Grid.SetRow(image, 0);
				Grid.SetColumn(image, column);

				var tapGestureRecognizer = new TapGestureRecognizer();
				// The path is resolved against the page, so the command comes from the page's view
				// model rather than from the row item.
				tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: page));
				// "." binds the whole row item, so the command receives the purchase that was
				// tapped.
				tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
				image.GestureRecognizers.Add(tapGestureRecognizer);

				return image;
			}
		}

		private sealed partial class ge
		{
			internal object[] parentValues;
			internal Manufacturing root;
		}
	}
}
