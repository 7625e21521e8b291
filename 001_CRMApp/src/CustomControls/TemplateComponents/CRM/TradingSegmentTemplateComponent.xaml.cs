/*
 * Builds in code the visual tree for one row of an income-inventory list: a four-column grid with
 * three bound labels and a pair of tappable edit and delete images. The tap commands are bound
 * through an element named TradingSegmentData, which is found by searching the name scopes of
 * parent objects. The tapped row's own data item is passed as the command parameter. Each call to
 * LoadDataTemplate builds a fresh, independent row.
 */
using System.Runtime.CompilerServices;
#nullable enable
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace CRMApp.Views.CRM;

public partial class TradingSegmentPage : ContentPage
{
	private sealed partial class IncomeInventoryRowTemplate
	{
		internal object LoadDataTemplate()
		{
			Grid grid = new Grid();
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star) });
			// Four star columns of 0.25 each split the width evenly, since only the ratios between
			// them matter.
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });

			Label saleTypeLabel = new Label { HorizontalOptions = LayoutOptions.Center };
			Grid.SetColumn(saleTypeLabel, 0);
			saleTypeLabel.SetBinding(Label.TextProperty, new Binding("ProductMonthlySaleType"));
			grid.Children.Add(saleTypeLabel);

			Label firstValueLabel = new Label { HorizontalOptions = LayoutOptions.Start };
			Grid.SetColumn(firstValueLabel, 1);
			// Columns 1 and 2 show the row item's A and C properties as they stand.
			firstValueLabel.SetBinding(Label.TextProperty, new Binding("A"));
			grid.Children.Add(firstValueLabel);

			Label secondValueLabel = new Label { HorizontalOptions = LayoutOptions.Start };
			Grid.SetColumn(secondValueLabel, 2);
			secondValueLabel.SetBinding(Label.TextProperty, new Binding("C"));
			grid.Children.Add(secondValueLabel);

			Grid actionsGrid = new Grid { HorizontalOptions = LayoutOptions.Center };
			Grid.SetColumn(actionsGrid, 3);
			actionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
			actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });

			Image editImage = new Image
			{
				Source = "Edit",
				HorizontalOptions = LayoutOptions.Center,
				HeightRequest = 20.0
			};
			Grid.SetRow(editImage, 0);
			Grid.SetColumn(editImage, 0);
			TapGestureRecognizer editTap = new TapGestureRecognizer();
			// The command is read from the named element's BindingContext rather than the row's,
			// so every row shares one page-level command.
			editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditIncomeInventory") { Source = FindReference("TradingSegmentData") });
			// The path "." passes the whole row item, telling the command which entry was tapped.
			editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
			editImage.GestureRecognizers.Add(editTap);
			actionsGrid.Children.Add(editImage);

			Image deleteImage = new Image
			{
				Source = "Bin",
				HorizontalOptions = LayoutOptions.Center,
				HeightRequest = 20.0
			};
			Grid.SetRow(deleteImage, 0);
			Grid.SetColumn(deleteImage, 1);
			TapGestureRecognizer deleteTap = new TapGestureRecognizer();
			// Resolved the same way as the edit command, but targeting the delete command.
			deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteIncomeInventory") { Source = FindReference("TradingSegmentData") });
			deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
			deleteImage.GestureRecognizers.Add(deleteTap);
			actionsGrid.Children.Add(deleteImage);

			grid.Children.Add(actionsGrid);
			return grid;
		}

		private object? FindReference(string name)
		{
			// Parents that are not BindableObject or have no name scope are skipped, and the first
			// match in array order wins.
			foreach (object parent in parentValues)
			{
				if (parent is BindableObject bindable && NameScope.GetNameScope(bindable)?.FindByName(name) is object found)
				{
					return found;
				}
			}
			// Null when no parent's scope knows the name.
			return null;
		}
	}

	private sealed partial class PageTemplate
	{
		/// <summary>
		/// Searched in array order when resolving a named element.
		/// </summary>
		internal object[] parentValues;

		internal TradingSegmentPage root;
	}
}
