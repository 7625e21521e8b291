/*
 * Builds the income assessment form in code: a milk-sale picker and monthly costs, a cattle list,
 * savings, assets, additional income, liabilities and a save button, all inside a bordered frame
 * in a scroll view. Every input binds by path to a view model that Prism autowires, so the page
 * holds no form data itself. The three repeating lists use BindableLayout item templates. Static
 * helpers build the repeated header and entry grids and read styles from application resources.
 */
using CRMApp.CustomControls;
using CRMApp.UtilityComponents;
using CRMApp.ViewComponents;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CRMApp.Views
{
    public partial class IncomeAssessmentPage : ContentPage
    {
        /// <summary>
        /// Shared by the frame border, the divider line and the highlighted and add-button headers.
        /// </summary>
        private static readonly Color AccentColor = new Color(0, 0.6000000238418579, 0.800000011920929, 1);

        /// <summary>
        /// The view model is autowired before any binding is set, and all bindings resolve against
        /// it through the inherited BindingContext. In the root AbsoluteLayout, children added
        /// later draw above earlier ones, so the two components added after the form are laid over
        /// it.
        /// </summary>
        private void InitializeComponent()
        {
            INameScope nameScope = NameScope.GetNameScope(this);
            if (nameScope == null)
            {
                nameScope = new NameScope();
            }
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("incomeAssessmentPage", this);
            if (StyleId == null)
            {
                StyleId = "incomeAssessmentPage";
            }
            incomeAssessmentPage = this;
            SetValue(ViewModelLocator.AutowireViewModelProperty, (bool?)true);
            Title = "Cattle Details";

            var rootLayout = new AbsoluteLayout();
            var contentStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            AbsoluteLayout.SetLayoutBounds(contentStack, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(contentStack, AbsoluteLayoutFlags.All);
            var scrollView = new ScrollView
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never
            };
            var frame = new Frame
            {
                Padding = new Thickness(10),
                CornerRadius = 10f,
                BorderColor = AccentColor,
                HasShadow = true,
                Margin = new Thickness(5)
            };
            var formStack = new StackLayout { Spacing = 0 };

            // Milk sales and monthly costs
            var generalGrid = new Grid { RowSpacing = 5 };
            for (int i = 0; i < 4; i++)
            {
                generalGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            var soldMilkPicker = new BorderPicker { Title = "Is mixed milk being sold" };
            Grid.SetRow(soldMilkPicker, 0);
            soldMilkPicker.SetBinding(Picker.ItemsSourceProperty, "LstSoldMilk");
            soldMilkPicker.SetBinding(Picker.SelectedIndexProperty, "SoldMilkIndex");
            soldMilkPicker.HeightRequest = 40;
            soldMilkPicker.Style = FindResource("BasicPickerStyle") as Style;
            var soldMilkBehavior = new EventToCommandBehavior();
            soldMilkBehavior.SetValue(EventToCommandBehavior.EventNameProperty, "SelectedIndexChanged");
            soldMilkBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "AddMixedTocattleTyp");
            soldMilkPicker.Behaviors.Add(soldMilkBehavior);
            generalGrid.Children.Add(soldMilkPicker);

            var maintenanceEntry = new XfxEntry { Placeholder = "Monthly Total cost of Cattle Maintainance" };
            Grid.SetRow(maintenanceEntry, 1);
            maintenanceEntry.SetBinding(Entry.TextProperty, "MonthlyCstOfMaintain");
            generalGrid.Children.Add(maintenanceEntry);

            var householdEntry = new XfxEntry { Placeholder = "Monthly Household Expense" };
            Grid.SetRow(householdEntry, 3);
            householdEntry.SetBinding(Entry.TextProperty, "MonthlyHouseholdExpense");
            generalGrid.Children.Add(householdEntry);
            formStack.Children.Add(generalGrid);

            // Cattle list
            formStack.Children.Add(CreateAddHeader("Cattle Details", Color.White, "ShowCattleDetails"));
            formStack.Children.Add(CreateColumnHeader(new GridLength(0.05, GridUnitType.Star), new GridLength(0.5, GridUnitType.Star), "Cattle Type", "Action"));

            var cattleStack = new StackLayout();
            cattleStack.SetBinding(BindableLayout.ItemsSourceProperty, "lstcattleDetailDTOs");
            var cattleTemplate = new DataTemplate();
            var cattleTemplateLoader = new bn();
            cattleTemplateLoader.parentValues = new object[] { cattleTemplate, cattleStack, formStack, frame, scrollView, contentStack, rootLayout, this };
            cattleTemplateLoader.root = this;
            ((IDataTemplate)cattleTemplate).LoadTemplate = cattleTemplateLoader.LoadDataTemplate;
            BindableLayout.SetItemTemplate(cattleStack, cattleTemplate);
            formStack.Children.Add(cattleStack);

            var spacerGrid = new Grid();
            spacerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.1) });
            formStack.Children.Add(spacerGrid);

            // Savings
            formStack.Children.Add(CreateSectionHeader("Savings Details (Monthly)", false));
            formStack.Children.Add(new BoxView
            {
                BackgroundColor = AccentColor,
                HeightRequest = 2,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            });

            formStack.Children.Add(CreateSectionHeader("FD", true));
            formStack.Children.Add(CreateAmountGrid(
                CreateAmountEntry(0, "FD Amount", "fdAmount")));

            formStack.Children.Add(CreateSectionHeader("RD", true));
            formStack.Children.Add(CreateAmountGrid(
                CreateAmountEntry(0, "RD Amount", "rdAmount"),
                CreateAmountEntry(1, "RD EMI", "rdEMI")));

            formStack.Children.Add(CreateSectionHeader("Insurance", true));
            formStack.Children.Add(CreateAmountGrid(
                CreateAmountEntry(0, "Insurance Amount", "InsuranceAmount"),
                CreateAmountEntry(1, "Insurance EMI", "InsuranceEMI")));

            formStack.Children.Add(CreateSectionHeader("Anyother", true));
            formStack.Children.Add(CreateAmountGrid(
                CreateAmountEntry(0, "Anyother Amount", "AnyotherAmount"),
                CreateAmountEntry(1, "Anyother EMI", "AnyotherEMI")));

            // Assets
            var assetHeader = new Grid
            {
                BackgroundColor = AccentColor,
                Padding = new Thickness(5)
            };
            assetHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            assetHeader.Children.Add(new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                Text = "Asset Details",
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            });
            formStack.Children.Add(assetHeader);

            var assetGrid = new Grid();
            for (int i = 0; i < 6; i++)
            {
                assetGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star) });
            }
            assetGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
            assetGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
            var assetTypeLabel = new Label
            {
                Text = "Asset Type",
                FontSize = Device.GetNamedSize(NamedSize.Body, typeof(Label)),
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(assetTypeLabel, 0);
            Grid.SetRow(assetTypeLabel, 0);
            assetGrid.Children.Add(assetTypeLabel);
            var assetAmountLabel = new Label
            {
                Text = "Amount",
                FontSize = Device.GetNamedSize(NamedSize.Body, typeof(Label)),
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(assetAmountLabel, 1);
            Grid.SetRow(assetAmountLabel, 0);
            assetGrid.Children.Add(assetAmountLabel);
            AddAssetRow(assetGrid, 1, "Agriculture Land", "AgricultureLand");
            AddAssetRow(assetGrid, 2, "House (If Owned)", "House");
            AddAssetRow(assetGrid, 3, "Vehicle", "Vehicle");
            AddAssetRow(assetGrid, 4, "Cash (Bank and In-hand)", "AssetCash");
            AddAssetRow(assetGrid, 5, "Others", "AssetOther");
            formStack.Children.Add(assetGrid);

            // Additional income
            formStack.Children.Add(CreateAddHeader("Additional Income", Color.Black, "ShowAddInc"));
            formStack.Children.Add(CreateColumnHeader(new GridLength(0.1, GridUnitType.Star), new GridLength(0.5, GridUnitType.Star), "Types Of Income", "Actions"));

            var incomeStack = new StackLayout();
            incomeStack.SetBinding(BindableLayout.ItemsSourceProperty, "lstLiveStockAdditionalIncomeDTO");
            var incomeTemplate = new DataTemplate();
            var incomeTemplateLoader = new bo();
            incomeTemplateLoader.parentValues = new object[] { incomeTemplate, incomeStack, formStack, frame, scrollView, contentStack, rootLayout, this };
            incomeTemplateLoader.root = this;
            ((IDataTemplate)incomeTemplate).LoadTemplate = incomeTemplateLoader.LoadDataTemplate;
            BindableLayout.SetItemTemplate(incomeStack, incomeTemplate);
            formStack.Children.Add(incomeStack);

            // Liabilities
            formStack.Children.Add(CreateAddHeader("Liabilities", Color.Black, "ShowLiabilities"));
            formStack.Children.Add(CreateColumnHeader(new GridLength(0.1, GridUnitType.Star), new GridLength(0.33, GridUnitType.Star), "Tenure(Months)", "OutStanding Amount", "Actions"));

            var liabilityStack = new StackLayout();
            liabilityStack.SetBinding(BindableLayout.ItemsSourceProperty, "lstExpenseAssessmentDTO");
            var liabilityTemplate = new DataTemplate();
            var liabilityTemplateLoader = new bp();
            liabilityTemplateLoader.parentValues = new object[] { liabilityTemplate, liabilityStack, formStack, frame, scrollView, contentStack, rootLayout, this };
            liabilityTemplateLoader.root = this;
            ((IDataTemplate)liabilityTemplate).LoadTemplate = liabilityTemplateLoader.LoadDataTemplate;
            BindableLayout.SetItemTemplate(liabilityStack, liabilityTemplate);
            formStack.Children.Add(liabilityStack);

            // Save
            var saveButton = new Button
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            saveButton.SetValue(Button.BorderRadiusProperty, 20);
            saveButton.SetBinding(Button.CommandProperty, "SaveLiveStockPage");
            saveButton.Style = FindResource("ButtonBaseStyle") as Style;
            saveButton.Text = "Save";
            saveButton.TextColor = Color.Black;
            if (FindResource("TileColor") is Color tileColor)
            {
                saveButton.BackgroundColor = tileColor;
            }
            saveButton.FontSize = 16;
            saveButton.Margin = new Thickness(10);
            saveButton.Effects.Add(new GradientButton());
            formStack.Children.Add(saveButton);

            frame.Content = formStack;
            scrollView.Content = frame;
            contentStack.Children.Add(scrollView);
            rootLayout.Children.Add(contentStack);
            rootLayout.Children.Add(new CattleDetailspage());
            rootLayout.Children.Add(new LoadingViewComponent());
            Content = rootLayout;
        }

        /// <summary>
        /// Returns null when there is no current Application or the key is missing. Callers cast
        /// with `as`, so a missing style just leaves the default look.
        /// </summary>
        private static object FindResource(string key)
        {
            object value = null;
            if (Application.Current != null)
            {
                Application.Current.Resources.TryGetValue(key, out value);
            }
            return value;
        }

        private static Grid CreateSectionHeader(string text, bool highlighted)
        {
            var header = new Grid { Padding = new Thickness(5) };
            // Only the FD, RD, Insurance and Anyother headers pass true; the savings title stays
            // without a background.
            if (highlighted)
            {
                header.BackgroundColor = AccentColor;
            }
            header.Children.Add(new Label
            {
                Text = text,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center,
                FontAttributes = FontAttributes.Bold,
                Padding = new Thickness(5)
            });
            return header;
        }

        private static XfxEntry CreateAmountEntry(int row, string placeholder, string path)
        {
            var entry = new XfxEntry();
            // The row is set here, so CreateAmountGrid places the entry without further
            // positioning.
            Grid.SetRow(entry, row);
            entry.Style = FindResource("BasicXfxEntryStyle") as Style;
            entry.Placeholder = placeholder;
            entry.Keyboard = Keyboard.Numeric;
            entry.SetBinding(Entry.TextProperty, path);
            return entry;
        }

        /// <summary>
        /// Has exactly two auto rows, so it fits an amount entry at row 0 and an EMI entry at row
        /// 1. With a single entry, as for FD, the empty second row gets no height.
        /// </summary>
        private static Grid CreateAmountGrid(params XfxEntry[] entries)
        {
            var grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            foreach (var entry in entries)
            {
                grid.Children.Add(entry);
            }
            return grid;
        }

        private static Grid CreateAddHeader(string text, Color textColor, string commandPath)
        {
            var header = new Grid
            {
                BackgroundColor = AccentColor,
                Padding = new Thickness(5)
            };
            // The label takes 80% of the width and the add icon the other 20%.
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.8, GridUnitType.Star) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) });
            header.Children.Add(new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                Text = text,
                TextColor = textColor,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            });
            var addImage = new Image
            {
                Source = "add",
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetColumn(addImage, 1);
            var addTap = new TapGestureRecognizer();
            // The path is resolved on the inherited view model, so tapping the icon runs that
            // command.
            addTap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            addImage.GestureRecognizers.Add(addTap);
            header.Children.Add(addImage);
            return header;
        }

        private static Grid CreateColumnHeader(GridLength rowHeight, GridLength columnWidth, params string[] titles)
        {
            var header = new Grid();
            header.RowDefinitions.Add(new RowDefinition { Height = rowHeight });
            for (int i = 0; i < titles.Length; i++)
            {
                // Every column gets the same width. For example, three titles at 0.33 star each
                // get equal thirds.
                header.ColumnDefinitions.Add(new ColumnDefinition { Width = columnWidth });
            }
            for (int i = 0; i < titles.Length; i++)
            {
                var title = new Label
                {
                    Text = titles[i],
                    HorizontalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(title, i);
                header.Children.Add(title);
            }
            return header;
        }

        /// <summary>
        /// Row 0 holds the column titles, so callers pass rows 1 to 5 of the six-row asset grid.
        /// </summary>
        private static void AddAssetRow(Grid grid, int row, string text, string path)
        {
            var label = new Label
            {
                Text = text,
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(label, 0);
            Grid.SetRow(label, row);
            grid.Children.Add(label);

            var entry = new XfxEntry { Placeholder = text };
            entry.SetBinding(Entry.TextProperty, path);
            entry.Keyboard = Keyboard.Numeric;
            Grid.SetColumn(entry, 1);
            Grid.SetRow(entry, row);
            grid.Children.Add(entry);
        }
    }
}
