/*
 * Code-behind for a contacts page built around a data grid. The constructor fills the page's label
 * values, wires three buttons that each open a modal page holding this same grid, and gives every
 * grid column the FromService sorting style. While rows load, each row takes its selection state
 * and background colour from the matching CustomerViewModel in the grid's items source. A swipe
 * runs the view model's TapItem command with the row's item. LoadContactItemTemplate builds a
 * card-style list cell in code whose tap also runs TapItem, so a swipe and a tap on a card reach
 * the same command.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CRMApp.CustomControls;
using CRMApp.CustomControls.DataGridComponent;
using CRMApp.Models;
using CRMApp.Resources;
using CRMApp.ViewModels.CRM;
using CRMApp.ViewModels.Services;

using Telerik.XamarinForms.Input;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CRMApp.Views.CRM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactsListPage : ContentPage
    {
        public ContactsListPage()
        {
            // InitializeComponent must run first, because every statement below touches gridView,
            // the buttons or Theme, which come from the page's XAML.
            InitializeComponent();

            SetValue(AttributeLabel, Strings.Attribute);
            SetValue(OperandLabel, Strings.Operand);
            SetValue(ValueLabel, Strings.Value);
            Theme.HorizontalOptions = LayoutOptions.Center;
            SetValue(FirstLabel, Strings.First);
            SetValue(NextLabel, Strings.Next);
            SetValue(PreviousLabel, Strings.Previous);
            SetValue(LastLabel, Strings.Last);

            filterSettingBtn.HorizontalOptions = LayoutOptions.EndAndExpand;
            filterSettingBtn.Clicked += FilterSettingBtn_Clicked;
            filterBtn.Clicked += FilterBtn_Clicked;
            SortingSettingBtn.Clicked += SortingSettingBtn_Clicked;

            // Clears any grouping the XAML declared, so rows start ungrouped.
            gridView.GroupDescriptors.Clear();
            gridView.RowLoaded += GridView_RowLoaded;
            gridView.GridSwipe += GridView_GridSwipe;

            // Runs after InitializeComponent so it reaches the XAML-declared columns. A column
            // added later keeps whatever sorting style it is created with.
            foreach (var column in gridView.Columns)
                column.SortingStyle = CRMApp.Control.Sorting.GridViewSortingStyle.FromService;
        }

        /// <summary>
        /// The cast throws if the page's BindingContext is not a DataGridViewModel.
        /// </summary>
        private void GridView_GridSwipe(object sender, GridSwipeEventArgs e)
        {
            ((DataGridViewModel)BindingContext).TapItem.Execute(e.DataItem);
        }

        private async void FilterSettingBtn_Clicked(object sender, EventArgs e)
        {
            // The grid instance itself goes to the hosted page, so filter changes there act on
            // this page's grid rather than on a copy of its settings. The same pattern is used by
            // the other two buttons.
            await Navigation.PushModalAsync(new DataGridContainerPage
            {
                MainPage = new FilterSettingPage(gridView)
            });
        }

        private async void FilterBtn_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushModalAsync(new DataGridContainerPage
            {
                MainPage = new FilterPage(gridView)
            });
        }

        private async void SortingSettingBtn_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushModalAsync(new DataGridContainerPage
            {
                MainPage = new SortingPage(gridView)
            });
        }

        #region Grid

        /// <summary>
        /// Matches a row to its customer by treating the first cell as the CustomerId. The cast
        /// throws if that cell holds a non-string value, and SingleOrDefault throws if two
        /// customers share the id. If ItemsSource is not a List&lt;CustomerViewModel&gt;, or no
        /// customer matches, the row is left unselected and gets a null background.
        /// </summary>
        private void GridView_RowLoaded(object sender, RowLoadedEventArgs e)
        {
            var customerItemSource = gridView.ItemsSource as List<CustomerViewModel>;
            var customer = customerItemSource?.SingleOrDefault(x => x.CustomerId == (string)e.Row.Cells[0].Value);
            e.Row.IsSelected = customer?.IsSelected ?? false;
            e.Row.SetValue(BackgroundColorProperty, customer?.RowBackColor);
        }

        #endregion

        #region Contact item template

        /// <summary>
        /// Looks in the page's own resources first and falls back to the application dictionary. A
        /// key missing from both reaches that dictionary's indexer without a check.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        private object LoadContactItemTemplate()
        {
            var tapGesture = new TapGestureRecognizer();
            // The binding source is the page, so the command is the page view model's TapItem. The
            // parameter binding "." passes the cell's own data item, so each card sends its
            // customer to the shared command.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.TapItem", source: this));
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");

            var customerIdLabel = new Label
            {
                TextColor = Color.White,
                Style = (Style)FindStaticResource("BasicLabelStyle"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            customerIdLabel.SetBinding(Label.TextProperty, "strCustomerId");

            var headerGrid = new Grid
            {
                HeightRequest = 30d,
                BackgroundColor = (Color)FindStaticResource("HeaderBackColor")
            };
            headerGrid.Children.Add(customerIdLabel);

            // Only rows 1 and 2 get children, so the Auto rows 0 and 3 take no height. The star
            // widths split the space 3.5:2.5:3 out of 9. For example, 360 units of width give
            // columns of 140, 100 and 120.
            var detailGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(3.5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2.5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) }
                }
            };

            // Row 1 holds the grey captions and row 2 holds the bound values beneath them, column
            // for column.
            var nameCaption = new Label
            {
                Text = "Name",
                Style = (Style)FindStaticResource("BasicLabelStyle"),
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Color.Gray
            };
            Grid.SetRow(nameCaption, 1);
            Grid.SetColumn(nameCaption, 0);
            detailGrid.Children.Add(nameCaption);

            var mobileCaption = new Label
            {
                Text = "Mobile",
                Style = (Style)FindStaticResource("BasicLabelStyle"),
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Color.Gray
            };
            Grid.SetRow(mobileCaption, 1);
            Grid.SetColumn(mobileCaption, 1);
            detailGrid.Children.Add(mobileCaption);

            var cityCaption = new Label
            {
                Text = "City",
                Style = (Style)FindStaticResource("BasicLabelStyle"),
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Color.Gray
            };
            Grid.SetRow(cityCaption, 1);
            Grid.SetColumn(cityCaption, 2);
            detailGrid.Children.Add(cityCaption);

            var nameLabel = new Label
            {
                Style = (Style)FindStaticResource("BasicLabelStyle"),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            nameLabel.SetBinding(Label.TextProperty, "Name");
            Grid.SetRow(nameLabel, 2);
            Grid.SetColumn(nameLabel, 0);
            detailGrid.Children.Add(nameLabel);

            var contactNumberLabel = new Label
            {
                Style = (Style)FindStaticResource("BasicLabelStyle"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            contactNumberLabel.SetBinding(Label.TextProperty, "ContactNumber");
            Grid.SetRow(contactNumberLabel, 2);
            Grid.SetColumn(contactNumberLabel, 1);
            detailGrid.Children.Add(contactNumberLabel);

            var cityLabel = new Label
            {
                Style = (Style)FindStaticResource("BasicLabelStyle"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            cityLabel.SetBinding(Label.TextProperty, "City");
            Grid.SetRow(cityLabel, 2);
            Grid.SetColumn(cityLabel, 2);
            detailGrid.Children.Add(cityLabel);

            var contentStack = new StackLayout
            {
                Spacing = 0d
            };
            // The recognizer sits on the stack rather than on the frame, so taps on the header and
            // detail areas trigger it. Taps on the frame's margin do not.
            contentStack.GestureRecognizers.Add(tapGesture);
            contentStack.Children.Add(headerGrid);
            contentStack.Children.Add(detailGrid);

            // The zero padding lets the coloured header reach the frame's rounded border.
            var frame = new Frame
            {
                BorderColor = Color.LightGray,
                CornerRadius = 10f,
                HasShadow = true,
                Margin = new Thickness(5d),
                Padding = new Thickness(0d),
                Content = contentStack
            };

            return new CustomListViewCell
            {
                View = frame
            };
        }

        #endregion
    }
}
