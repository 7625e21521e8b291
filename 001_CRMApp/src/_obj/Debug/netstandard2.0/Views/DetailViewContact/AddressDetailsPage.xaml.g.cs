using CRMApp.CustomControls;
using CRMApp.UtilityComponents;
using CRMApp.ViewComponents;
using Prism.Mvvm;
using Telerik.XamarinForms.Primitives;
using Telerik.XamarinForms.Primitives.CheckBox.Commands;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CRMApp.Views.DetailViewContact
{
    public partial class AddressDetailsPage : ContentPage
    {
        private void InitializeComponent()
        {
            var accentColor = Color.FromRgb(0, 153, 204);

            var strIndianAddrStack = new StackLayout { Spacing = 0 };
            var countryAddrStack = new StackLayout
            {
                Spacing = 0,
                IsVisible = false,
                Margin = new Thickness(5)
            };

            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("strIndianAddr", strIndianAddrStack);
            if (strIndianAddrStack.StyleId == null)
            {
                strIndianAddrStack.StyleId = "strIndianAddr";
            }
            nameScope.RegisterName("CountryAddrUdf", countryAddrStack);
            if (countryAddrStack.StyleId == null)
            {
                countryAddrStack.StyleId = "CountryAddrUdf";
            }
            strIndianAddr = strIndianAddrStack;
            CountryAddrUdf = countryAddrStack;

            SetValue(ViewModelLocator.AutowireViewModelProperty, true);
            SetBinding(TitleProperty, "Title");
            BackgroundColor = Color.LightGray;

            var home = new ToolbarItem
            {
                Priority = 1,
                Order = ToolbarItemOrder.Primary
            };
            home.SetValue(MenuItem.IconProperty, (FileImageSource)ImageSource.FromFile("newlogout.png"));
            home.SetBinding(MenuItem.CommandProperty, "TapLogoutCommand");
            ToolbarItems.Add(home);

            var headerGrid = new Grid
            {
                HeightRequest = 45,
                BackgroundColor = Resource<Color>("HeaderBackColor")
            };
            headerGrid.Children.Add(new Label
            {
                Text = "Address Details",
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 17,
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center
            });

            var presentAddressStack = new StackLayout { Margin = new Thickness(5, 0) };
            presentAddressStack.Children.Add(CreatePincodeEntry("PinCode", "PincodeChanged", null));
            presentAddressStack.Children.Add(CreatePicker("Select State*", "States", "StateIndex", null));
            presentAddressStack.Children.Add(CreateEntry("City*", "City", null));
            presentAddressStack.Children.Add(CreateEntry("Taluka", "Taluka", null));
            presentAddressStack.Children.Add(CreateEntry("Address*", "Address", null));
            presentAddressStack.Children.Add(CreateEntry("Address Line2", "AddressLine2", null));
            presentAddressStack.Children.Add(CreateEntry("Area*", "Area", null));
            presentAddressStack.Children.Add(CreateEntry("LandMark", "LandMark", null));
            presentAddressStack.Children.Add(CreateEntry("Police Station", "PoliceStation", null));
            var presentPostOffice = CreatePicker("Select PostOffice", "PostOffices", "PostOfficeIndex", null);
            presentPostOffice.VerticalOptions = LayoutOptions.Center;
            presentAddressStack.Children.Add(presentPostOffice);

            var permanentAddressStack = new StackLayout { Margin = new Thickness(5, 0) };
            permanentAddressStack.Children.Add(CreatePincodeEntry("PresentPinCode", "PresentPincodeChanged", "PincodeEnable"));
            permanentAddressStack.Children.Add(CreatePicker("Select State*", "States", "PresentStateIndex", "StateEnable"));
            permanentAddressStack.Children.Add(CreateEntry("City*", "PresentCity", "cityEnable"));
            permanentAddressStack.Children.Add(CreateEntry("Taluka", "PresentTaluka", null));
            permanentAddressStack.Children.Add(CreateEntry("Address*", "PresentAddress", "AddrEnable"));
            permanentAddressStack.Children.Add(CreateEntry("Address Line2", "PresentAddressLine2", null));
            permanentAddressStack.Children.Add(CreateEntry("Area*", "PresentArea", "areaEnable"));
            permanentAddressStack.Children.Add(CreateEntry("LandMark", "PresentLandMark", null));
            permanentAddressStack.Children.Add(CreateEntry("Police Station", "PresentPoliceStation", null));
            var permanentPostOffice = CreatePicker("Select PostOffice", "PresentPostOffices", "PresentPostOfficeIndex", null);
            permanentPostOffice.VerticalOptions = LayoutOptions.Center;
            permanentAddressStack.Children.Add(permanentPostOffice);

            strIndianAddrStack.Children.Add(CreateSectionTitle("Present Address"));
            strIndianAddrStack.Children.Add(CreateDivider(accentColor));
            strIndianAddrStack.Children.Add(CreateSameAsRow("IsSamePermanent", "IsSamePermanentChangedCommand", "Same As Permanent Address"));
            strIndianAddrStack.Children.Add(presentAddressStack);
            strIndianAddrStack.Children.Add(CreateSectionTitle("Permanent Address"));
            strIndianAddrStack.Children.Add(CreateDivider(accentColor));
            strIndianAddrStack.Children.Add(CreateSameAsRow("IsSamePresent", "IsSamePresentChangedCommand", "Same As Present Address"));
            strIndianAddrStack.Children.Add(permanentAddressStack);

            var correspondenceTo = CreatePicker("Correspondence Address", "CorrespondenceAddr", "CorrespondenceIndex", null);
            correspondenceTo.Margin = new Thickness(5, 0);

            var stack_layout = new StackLayout
            {
                Spacing = 0,
                Margin = new Thickness(0, 0, 0, 10)
            };
            stack_layout.Children.Add(strIndianAddrStack);
            stack_layout.Children.Add(countryAddrStack);
            stack_layout.Children.Add(correspondenceTo);

            var scrollContent = new StackLayout { Spacing = 0 };
            scrollContent.Children.Add(headerGrid);
            scrollContent.Children.Add(stack_layout);

            var scrollView = new ScrollView
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                Content = scrollContent
            };

            var frame = new Frame
            {
                CornerRadius = 10,
                HasShadow = true,
                Margin = new Thickness(5),
                Padding = new Thickness(0),
                BorderColor = accentColor,
                Content = scrollView
            };

            var submit = new Button
            {
                Text = "Next",
                Style = Resource<Style>("ButtonBaseStyle"),
                TextColor = Color.White,
                HeightRequest = 50,
                Margin = new Thickness(10, 0, 10, 5),
                BackgroundColor = Resource<Color>("TileColor"),
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 16
            };
            submit.SetValue(Button.BorderRadiusProperty, 20);
            submit.SetBinding(Button.CommandProperty, "NextContactCommand");
            submit.Effects.Add(new GradientButton());

            var stack_layout_content = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            AbsoluteLayout.SetLayoutBounds(stack_layout_content, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(stack_layout_content, AbsoluteLayoutFlags.All);
            stack_layout_content.Children.Add(frame);
            stack_layout_content.Children.Add(submit);

            var absolute_layout = new AbsoluteLayout();
            absolute_layout.Children.Add(stack_layout_content);
            absolute_layout.Children.Add(new LoadingViewComponent());

            Content = absolute_layout;
        }

        private static T Resource<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }

        private static StackLayout CreateSectionTitle(string text)
        {
            var titleStack = new StackLayout
            {
                BackgroundColor = Color.WhiteSmoke,
                HeightRequest = 30,
                Spacing = 0,
                Margin = new Thickness(2, 0),
                Padding = new Thickness(5)
            };
            titleStack.Children.Add(new Label
            {
                TextColor = Color.Black,
                FontSize = 16,
                Text = text,
                FontAttributes = FontAttributes.Bold,
                Style = Resource<Style>("BasicLabelStyle"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Center
            });
            return titleStack;
        }

        private static BoxView CreateDivider(Color color)
        {
            return new BoxView
            {
                BackgroundColor = color,
                HeightRequest = 2,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
        }

        private static StackLayout CreateSameAsRow(string isCheckedPath, string commandPath, string text)
        {
            var checkBox = new RadCheckBox();
            checkBox.SetBinding(RadCheckBox.IsCheckedProperty, isCheckedPath);

            var tapCommand = new CheckBoxUserCommand { Id = CheckBoxCommandId.Tap };
            tapCommand.SetBinding(CheckBoxUserCommand.CommandProperty, commandPath);
            tapCommand.SetValue(CheckBoxUserCommand.SuppressDefaultCommandProperty, true);
            checkBox.Commands.Add(tapCommand);

            var row = new StackLayout
            {
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(5, 0)
            };
            row.Children.Add(checkBox);
            row.Children.Add(new Label
            {
                Text = text,
                Style = Resource<Style>("BasicLabelStyle"),
                HorizontalOptions = LayoutOptions.StartAndExpand
            });
            return row;
        }

        private static XfxEntry CreateEntry(string placeholder, string textPath, string enabledPath)
        {
            var entry = new XfxEntry
            {
                Style = Resource<Style>("BasicXfxEntryStyle"),
                Placeholder = placeholder
            };
            if (enabledPath != null)
            {
                entry.SetBinding(VisualElement.IsEnabledProperty, enabledPath);
            }
            entry.SetBinding(Entry.TextProperty, textPath);
            return entry;
        }

        private static XfxEntry CreatePincodeEntry(string textPath, string changedCommandPath, string enabledPath)
        {
            var entry = CreateEntry("Pincode*", textPath, enabledPath);
            entry.MaxLength = 6;
            entry.Keyboard = Keyboard.Numeric;

            var textChanged = new EventToCommandBehavior();
            textChanged.SetValue(EventToCommandBehavior.EventNameProperty, "TextChanged");
            textChanged.SetBinding(EventToCommandBehavior.CommandProperty, changedCommandPath);
            entry.Behaviors.Add(textChanged);
            entry.Behaviors.Add(new PincodeValidation());
            return entry;
        }

        private static BorderPicker CreatePicker(string title, string itemsPath, string indexPath, string enabledPath)
        {
            var picker = new BorderPicker
            {
                Title = title,
                HeightRequest = 40,
                FontSize = 14,
                Style = Resource<Style>("BasicPickerStyle")
            };
            if (enabledPath != null)
            {
                picker.SetBinding(VisualElement.IsEnabledProperty, enabledPath);
            }
            picker.SetBinding(Picker.ItemsSourceProperty, itemsPath);
            picker.SetBinding(Picker.SelectedIndexProperty, indexPath);
            return picker;
        }
    }
}
