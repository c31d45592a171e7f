/*
 * Builds the page's visual tree in code rather than from markup. InitializeComponent loads shared
 * styles and registers a converter, then layers a faded full-screen image under a scroll view that
 * holds a logo, a shadowed two-tab control and a message label. CreateLoginTab and CreateResetTab
 * each build one tab and wrap their entries with CreateEntryBorder, whose border colour follows
 * the entry's focus. Styles and fonts come through GetResource, which checks the page's resources
 * before the application's, so Resources must be set before any tab is built. Theme colours are
 * attached with SetDynamic, so they follow later changes to those resource keys.
 */
using EvbeRix.Controls;
using EvbeRix.Converters;
using EvbeRix.ViewModels.Forms;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.TabView;
using System;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace EvbeRix.Views.Forms
{
    public partial class TabbedForm : ContentPage
    {
        /// <summary>
        /// Resources is assigned before anything reads it, because the label and both tab builders
        /// fetch styles and the converter through GetResource. On phones the stack's width of -1
        /// leaves it unset so the stack fills the screen; other idioms get a fixed 550-wide column
        /// centred on screen. The visible header count of 2 makes both tab headers show at once.
        /// </summary>
        private void InitializeComponent()
        {
            var setupStyles = new ResourceDictionary();
            setupStyles.SetAndLoadSource(
                new Uri("../Styles/SetupStyles.xaml;assembly=EvbeRix", UriKind.RelativeOrAbsolute),
                "Views/Styles/SetupStyles.xaml",
                typeof(TabbedForm).GetTypeInfo().Assembly,
                null);
            var pageResources = new ResourceDictionary();
            pageResources.MergedDictionaries.Add(setupStyles);
            pageResources.Add("ColorConverter", new BooleanToColorConverter());
            Resources = pageResources;

            Title = "Tabbed Form";
            BackgroundColor = Color.Black;
            NavigationPage.SetHasNavigationBar(this, false);

            bool isPhone = Device.Idiom == TargetIdiom.Phone;

            var rootGrid = new Grid();

            var backgroundImage = new Image
            {
                Source = "nkrumah.jpeg",
                Opacity = 0.4,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Aspect = Aspect.AspectFill
            };
            rootGrid.Children.Add(backgroundImage);

            var scrollView = new ScrollView
            {
                Padding = new Thickness(0, 0),
                HorizontalOptions = isPhone ? LayoutOptions.FillAndExpand : LayoutOptions.Center,
                VerticalOptions = isPhone ? LayoutOptions.FillAndExpand : LayoutOptions.CenterAndExpand
            };

            var mainStack = new StackLayout
            {
                WidthRequest = isPhone ? -1d : 550d,
                Margin = new Thickness(0, 100),
                BindingContext = new LoginPageViewModel()
            };

            var logoImage = new Image
            {
                WidthRequest = 250,
                HorizontalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFill
            };
            logoImage.SetBinding(Image.SourceProperty, "Logo");
            mainStack.Children.Add(logoImage);

            var shadowFrame = new CustomShadowFrame
            {
                Margin = new Thickness(24, 8),
                Padding = new Thickness(0)
            };

            var tabView = new SfTabView();
            tabView.SetValue(SfTabView.VisibleHeaderCountProperty, 2);

            var indicatorSettings = new SelectionIndicatorSettings();
            SetDynamic(indicatorSettings, SelectionIndicatorSettings.ColorProperty, "PrimaryColor");
            indicatorSettings.SetValue(SelectionIndicatorSettings.StrokeThicknessProperty, 3d);
            tabView.SetValue(SfTabView.SelectionIndicatorSettingsProperty, indicatorSettings);

            tabView.Items.Add(CreateLoginTab());
            tabView.Items.Add(CreateResetTab());

            shadowFrame.Content = tabView;
            mainStack.Children.Add(shadowFrame);

            var messageLabel = new Label
            {
                Margin = new Thickness(0, 20, 0, 0),
                FontFamily = (string)GetResource("Montserrat-Medium"),
                HorizontalTextAlignment = TextAlignment.Center,
                Style = (Style)GetResource("LabelStyle"),
                Text = "",
                TextColor = Color.White
            };
            Grid.SetRow(messageLabel, 6);
            mainStack.Children.Add(messageLabel);

            scrollView.Content = mainStack;
            rootGrid.Children.Add(scrollView);

            Content = rootGrid;
        }

        private SfTabItem CreateLoginTab()
        {
            // The tab gets its own LoginPageViewModel. Username, Password, SetupAppCMD and
            // LoginCommand therefore resolve against this instance, not against the one on the
            // outer stack that feeds the logo.
            var loginTab = new SfTabItem();
            loginTab.SetValue(SfTabItem.TitleProperty, "Login");
            SetDynamic(loginTab, SfTabItem.SelectionColorProperty, "PrimaryColor");
            loginTab.TitleFontFamily = (string)GetResource("Montserrat-Bold");
            loginTab.SetValue(SfTabItem.TitleFontSizeProperty, 14d);
            SetDynamic(loginTab, SfTabItem.TitleFontColorProperty, "Gray-700");
            loginTab.BindingContext = new LoginPageViewModel();

            var loginGrid = new Grid { VerticalOptions = LayoutOptions.Center };

            var loginStack = new StackLayout
            {
                Padding = new Thickness(16, 16, 16, 36),
                HorizontalOptions = LayoutOptions.Center
            };

            // Each call replaces the page members UsernameEntry, PasswordEntry and SetupApp with
            // new instances.
            UsernameEntry = new BorderlessEntry();
            PasswordEntry = new BorderlessEntry();
            SetupApp = new Label();

            // The border needs the entry only as the source of its focus binding, so the entry can
            // still be configured after the border is created.
            var usernameBorder = CreateEntryBorder(UsernameEntry);
            UsernameEntry.Placeholder = "Phone Number";
            SetDynamic(UsernameEntry, Entry.PlaceholderColorProperty, "Gray-700");
            UsernameEntry.Style = (Style)GetResource("EntryStyle");
            UsernameEntry.SetBinding(Entry.TextProperty, "Username");
            SetDynamic(UsernameEntry, Entry.TextColorProperty, "Gray-900");
            usernameBorder.Content = UsernameEntry;
            loginStack.Children.Add(usernameBorder);

            var passwordBorder = CreateEntryBorder(PasswordEntry);
            PasswordEntry.IsPassword = true;
            PasswordEntry.Placeholder = "Password";
            SetDynamic(PasswordEntry, Entry.PlaceholderColorProperty, "Gray-700");
            PasswordEntry.Style = (Style)GetResource("EntryStyle");
            PasswordEntry.SetBinding(Entry.TextProperty, "Password");
            SetDynamic(PasswordEntry, Entry.TextColorProperty, "Gray-900");
            passwordBorder.Content = PasswordEntry;
            loginStack.Children.Add(passwordBorder);

            SetupApp.Margin = new Thickness(0, 16);
            SetupApp.FontFamily = (string)GetResource("Montserrat-SemiBold");
            SetupApp.FontSize = 16;
            SetupApp.HorizontalOptions = LayoutOptions.End;
            SetupApp.Text = "Setup App";
            SetDynamic(SetupApp, Label.TextColorProperty, "Gray-800");
            var setupTap = new TapGestureRecognizer();
            setupTap.SetBinding(TapGestureRecognizer.CommandProperty, "SetupAppCMD");
            // The label itself is passed to the bound command, so the handler receives the tapped
            // view.
            setupTap.CommandParameter = SetupApp;
            SetupApp.GestureRecognizers.Add(setupTap);
            loginStack.Children.Add(SetupApp);

            var loginButton = new SfButton
            {
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 245,
                Margin = new Thickness(0, 16)
            };
            // The command comes from the tab's own view model, so it sees the Username and
            // Password typed into this tab's entries.
            loginButton.SetBinding(SfButton.CommandProperty, "LoginCommand");
            loginButton.Style = (Style)GetResource("SfButtonStyle");
            loginButton.SetValue(SfButton.TextProperty, "LOG IN");
            loginStack.Children.Add(loginButton);

            loginGrid.Children.Add(loginStack);
            loginTab.SetValue(SfTabItem.ContentProperty, loginGrid);
            return loginTab;
        }

        private SfTabItem CreateResetTab()
        {
            var resetTab = new SfTabItem();
            resetTab.SetValue(SfTabItem.TitleProperty, "Reset Password");
            SetDynamic(resetTab, SfTabItem.SelectionColorProperty, "PrimaryColor");
            resetTab.TitleFontFamily = (string)GetResource("Montserrat-Regular");
            resetTab.SetValue(SfTabItem.TitleFontSizeProperty, 14d);
            SetDynamic(resetTab, SfTabItem.TitleFontColorProperty, "Gray-700");
            // This view model is separate from the login tab's, so a phone number typed here is
            // not seen by the login tab's instance, and the reverse.
            resetTab.BindingContext = new LoginPageViewModel();

            var resetStack = new StackLayout
            {
                Padding = new Thickness(16, 16, 16, 36),
                Spacing = 24,
                HorizontalOptions = LayoutOptions.Center
            };

            CustomerID = new BorderlessEntry();

            var customerBorder = CreateEntryBorder(CustomerID);
            CustomerID.Placeholder = "Phone Number";
            SetDynamic(CustomerID, Entry.PlaceholderColorProperty, "Gray-700");
            CustomerID.Style = (Style)GetResource("EntryStyle");
            CustomerID.SetBinding(Entry.TextProperty, "Username");
            SetDynamic(CustomerID, Entry.TextColorProperty, "Gray-900");
            customerBorder.Content = CustomerID;
            resetStack.Children.Add(customerBorder);

            var resetButton = new SfButton
            {
                HorizontalOptions = LayoutOptions.Center
            };
            resetButton.SetBinding(SfButton.CommandProperty, "ResetCommand");
            resetButton.SetValue(SfBorder.CornerRadiusProperty, new Thickness(20));
            resetButton.WidthRequest = 245;
            resetButton.FontFamily = (string)GetResource("Montserrat-SemiBold");
            resetButton.Style = (Style)GetResource("SfButtonStyle");
            resetButton.SetValue(SfButton.TextProperty, "Reset Password");
            resetStack.Children.Add(resetButton);

            resetTab.SetValue(SfTabItem.ContentProperty, resetStack);
            return resetTab;
        }

        /// <summary>
        /// The border colour is bound to the entry's IsFocused through the page's ColorConverter
        /// with parameter "3". Focusing the entry flips the boolean, and the converter turns it
        /// into the border colour.
        /// </summary>
        private SfBorder CreateEntryBorder(Entry focusSource)
        {
            var border = new SfBorder();
            SetDynamic(border, SfBorder.BackgroundColorProperty, "Gray-White");
            border.SetBinding(SfBorder.BorderColorProperty, new Binding(
                "IsFocused",
                converter: (IValueConverter)GetResource("ColorConverter"),
                converterParameter: "3",
                source: focusSource));
            border.Style = (Style)GetResource("SfBorderStyle");
            return border;
        }

        /// <summary>
        /// Page resources win over application resources when both hold the key. A missing key
        /// yields null. Callers cast the result directly, so a value of the wrong type throws
        /// InvalidCastException at the caller.
        /// </summary>
        private object GetResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }

        /// <summary>
        /// The resource is bound by key rather than copied, so a theme change under the same key
        /// restyles the property. A target that does not implement IDynamicResourceHandler throws
        /// InvalidCastException.
        /// </summary>
        private static void SetDynamic(BindableObject target, BindableProperty property, string key)
        {
            ((IDynamicResourceHandler)target).SetDynamicResource(property, key);
        }
    }
}
