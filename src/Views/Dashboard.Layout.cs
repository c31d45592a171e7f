/*
 * Builds the dashboard in code: a dimmed background image under a scrolling grid with a menu
 * button, account photo and name, and a tabbed panel whose loan and investment lists create cards
 * through template loaders given the chain of enclosing views.
 */
using System;
using System.Reflection;
using EvbeRix.Converters;
using EvbeRix.ViewModels;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.TabView;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace EvbeRix.Views
{
    public partial class Dashboard : ContentPage
    {
        private void InitializeComponent()
        {
            var pageViewModel = new DashboardViewModel();

            var dashboardStyles = new ResourceDictionary();
            dashboardStyles.SetAndLoadSource(
                new Uri("Styles/DashboardStyles.xaml;assembly=EvbeRix", UriKind.RelativeOrAbsolute),
                "Views/Styles/DashboardStyles.xaml",
                typeof(Dashboard).GetTypeInfo().Assembly,
                new XmlLineInfo(21, 37));
            var styleResources = new ResourceDictionary();
            styleResources.MergedDictionaries.Add(dashboardStyles);

            var converterResources = new ResourceDictionary();
            converterResources.Add("BooleanToColorConverter", new BooleanToColorConverter());

            DashboardViewModel = pageViewModel;

            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = pageViewModel;
            Resources.Add(styleResources);
            Resources.Add(converterResources);

            // Page background
            var rootGrid = new Grid { BackgroundColor = Color.Black };
            var backgroundImage = new Image
            {
                Source = "galaxy.jpg",
                Opacity = 0.4,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Aspect = Aspect.AspectFill
            };
            rootGrid.Children.Add(backgroundImage);

            var scrollView = new ScrollView();
            var contentGrid = new Grid { ColumnSpacing = 0d, RowSpacing = 0d };
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = IdiomLength(new GridLength(16), new GridLength(1, GridUnitType.Star), new GridLength(1, GridUnitType.Star))
            });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = IdiomLength(new GridLength(1, GridUnitType.Star), new GridLength(4, GridUnitType.Star), new GridLength(3, GridUnitType.Star))
            });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = IdiomLength(new GridLength(16), new GridLength(1, GridUnitType.Star), new GridLength(1, GridUnitType.Star))
            });

            // Menu button
            var menuImage = new Image { HorizontalOptions = LayoutOptions.Start };
            Grid.SetColumn(menuImage, 1);
            if (Device.RuntimePlatform == Device.Android)
                menuImage.Margin = new Thickness(0, 10);
            else if (Device.RuntimePlatform == Device.iOS)
                menuImage.Margin = new Thickness(0, 50);
            menuImage.HeightRequest = 32d;
            menuImage.BackgroundColor = Color.Black;
            menuImage.Source = "menu.png";
            menuImage.Aspect = Aspect.AspectFill;
            var menuTap = new TapGestureRecognizer();
            menuTap.SetBinding(TapGestureRecognizer.CommandProperty, "ToggleMenu");
            menuTap.NumberOfTapsRequired = 1;
            menuImage.GestureRecognizers.Add(menuTap);
            contentGrid.Children.Add(menuImage);

            // Account photo
            var photoBorder = new SfBorder();
            Grid.SetColumn(photoBorder, 1);
            Grid.SetRow(photoBorder, 1);
            photoBorder.Margin = new Thickness(0d);
            photoBorder.SetValue(SfBorder.BorderWidthProperty, 0d);
            photoBorder.SetValue(SfBorder.CornerRadiusProperty, new Thickness(50d));
            photoBorder.HorizontalOptions = LayoutOptions.Center;
            photoBorder.VerticalOptions = LayoutOptions.Center;
            var photoImage = new Image();
            photoImage.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-200");
            photoImage.HeightRequest = 100d;
            photoImage.WidthRequest = 100d;
            photoImage.SetBinding(Image.SourceProperty, "CASAInfo.Image");
            photoBorder.SetValue(ContentView.ContentProperty, photoImage);
            contentGrid.Children.Add(photoBorder);

            // Account name
            var accountNameLabel = new Label();
            Grid.SetColumn(accountNameLabel, 1);
            Grid.SetRow(accountNameLabel, 2);
            accountNameLabel.SetBinding(Label.TextProperty, "CASAInfo.AccName");
            accountNameLabel.HorizontalOptions = LayoutOptions.Center;
            accountNameLabel.Margin = new Thickness(10d, 0d, 0d, 50d);
            accountNameLabel.FontSize = 16d;
            accountNameLabel.FontFamily = (string)LookupStaticResource("Montserrat-SemiBold");
            accountNameLabel.TextColor = (Color)LookupStaticResource("TappedBackgroundColor");
            contentGrid.Children.Add(accountNameLabel);

            // Tabbed panel
            var panelBorder = new SfBorder();
            Grid.SetColumn(panelBorder, 0);
            Grid.SetColumnSpan(panelBorder, 3);
            Grid.SetRow(panelBorder, 3);
            panelBorder.Margin = new Thickness(0d);
            panelBorder.SetValue(SfBorder.BorderWidthProperty, 0d);
            panelBorder.SetValue(SfBorder.CornerRadiusProperty, new Thickness(50d, 50d, 0d, 0d));
            panelBorder.HorizontalOptions = LayoutOptions.FillAndExpand;
            panelBorder.VerticalOptions = LayoutOptions.FillAndExpand;

            var panelStack = new StackLayout();
            Grid.SetRow(panelStack, 3);
            Grid.SetColumn(panelStack, 0);
            Grid.SetColumnSpan(panelStack, 3);
            panelStack.VerticalOptions = LayoutOptions.FillAndExpand;
            panelStack.BackgroundColor = (Color)LookupStaticResource("Gray-White");
            panelStack.Spacing = 0d;
            if (Device.RuntimePlatform == Device.Android)
                panelStack.HeightRequest = 300d;

            var tabView = new SfTabView();
            tabView.SetValue(SfTabView.VisibleHeaderCountProperty, 2);
            var indicatorSettings = new SelectionIndicatorSettings();
            ((IDynamicResourceHandler)indicatorSettings).SetDynamicResource(SelectionIndicatorSettings.ColorProperty, "PrimaryColor");
            indicatorSettings.SetValue(SelectionIndicatorSettings.StrokeThicknessProperty, 3d);
            tabView.SetValue(SfTabView.SelectionIndicatorSettingsProperty, indicatorSettings);

            // Loans tab
            var loansTab = new SfTabItem();
            loansTab.SetValue(SfTabItem.TitleProperty, "LOANS");
            ((IDynamicResourceHandler)loansTab).SetDynamicResource(SfTabItem.SelectionColorProperty, "PrimaryColor");
            loansTab.TitleFontFamily = (string)LookupStaticResource("Montserrat-Bold");
            loansTab.SetValue(SfTabItem.TitleFontSizeProperty, 14d);
            ((IDynamicResourceHandler)loansTab).SetDynamicResource(SfTabItem.TitleFontColorProperty, "Gray-700");
            loansTab.SetValue(BindableObject.BindingContextProperty, new DashboardViewModel());

            var loansGrid = new Grid
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            var loansContainer = new StackLayout
            {
                Padding = new Thickness(16d),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            var loansScroll = new ScrollView();
            var loansStack = new StackLayout { Padding = new Thickness(16d) };
            loansList = loansStack;
            loansStack.SetBinding(BindableLayout.ItemsSourceProperty, "LoanData");
            loansStack.Spacing = 16d;

            var loanTemplate = new DataTemplate();
            var loanTemplateLoader = new LoanCardLoader();
            loanTemplateLoader.parentValues = new object[]
            {
                loanTemplate, loansStack, loansScroll, loansContainer, loansGrid, loansTab, tabView,
                panelStack, panelBorder, contentGrid, scrollView, rootGrid, this
            };
            loanTemplateLoader.root = this;
#pragma warning disable 612, 618
            ((IDataTemplate)loanTemplate).LoadTemplate = new Func<object>(loanTemplateLoader.LoadDataTemplate);
#pragma warning restore 612, 618
            loansStack.SetValue(BindableLayout.ItemTemplateProperty, loanTemplate);
            loansScroll.Content = loansStack;
            loansContainer.Children.Add(loansScroll);
            loansGrid.Children.Add(loansContainer);
            loansTab.SetValue(SfTabItem.ContentProperty, loansGrid);
            tabView.Items.Add(loansTab);

            // Investments tab
            var investmentsTab = new SfTabItem();
            investmentsTab.SetValue(SfTabItem.TitleProperty, "INVESTMENTS");
            ((IDynamicResourceHandler)investmentsTab).SetDynamicResource(SfTabItem.SelectionColorProperty, "PrimaryColor");
            investmentsTab.TitleFontFamily = (string)LookupStaticResource("Montserrat-Bold");
            investmentsTab.SetValue(SfTabItem.TitleFontSizeProperty, 14d);
            ((IDynamicResourceHandler)investmentsTab).SetDynamicResource(SfTabItem.TitleFontColorProperty, "Gray-700");
            investmentsTab.SetValue(BindableObject.BindingContextProperty, new DashboardViewModel());

            var investContainer = new StackLayout
            {
                Padding = new Thickness(16d, 16d, 16d, 36d),
                Spacing = 24d,
                HorizontalOptions = LayoutOptions.Center
            };
            var investScroll = new ScrollView();
            var investStack = new StackLayout { Padding = new Thickness(16d) };
            investList = investStack;
            NameScope.SetNameScope(investStack, new NameScope());
            ((INameScope)investStack).RegisterName("investList", investStack);
            investStack.SetBinding(BindableLayout.ItemsSourceProperty, "InvestData");
            investStack.Spacing = 16d;

            var investTemplate = new DataTemplate();
            var investTemplateLoader = new InvestmentCardLoader();
            investTemplateLoader.parentValues = new object[]
            {
                investTemplate, investStack, investScroll, investContainer, investmentsTab, tabView,
                panelStack, panelBorder, contentGrid, scrollView, rootGrid, this
            };
            investTemplateLoader.root = this;
#pragma warning disable 612, 618
            ((IDataTemplate)investTemplate).LoadTemplate = new Func<object>(investTemplateLoader.LoadDataTemplate);
#pragma warning restore 612, 618
            investStack.SetValue(BindableLayout.ItemTemplateProperty, investTemplate);
            investScroll.Content = investStack;
            investContainer.Children.Add(investScroll);
            investmentsTab.SetValue(SfTabItem.ContentProperty, investContainer);
            tabView.Items.Add(investmentsTab);

            panelStack.Children.Add(tabView);
            panelBorder.SetValue(ContentView.ContentProperty, panelStack);
            contentGrid.Children.Add(panelBorder);
            scrollView.Content = contentGrid;
            rootGrid.Children.Add(scrollView);
            Content = rootGrid;
        }

        private static GridLength IdiomLength(GridLength phone, GridLength tablet, GridLength desktop)
        {
            switch (Device.Idiom)
            {
                case TargetIdiom.Phone:
                    return phone;
                case TargetIdiom.Tablet:
                    return tablet;
                case TargetIdiom.Desktop:
                    return desktop;
                default:
                    return GridLength.Star;
            }
        }

        /// <summary>
        /// Page resources are checked before application resources, and a missing key throws
        /// instead of returning null.
        /// </summary>
        private object LookupStaticResource(string key)
        {
            if (Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            throw new ArgumentException("StaticResource not found for key " + key);
        }
    }
}
