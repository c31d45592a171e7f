/*
 * Builds, in code, the view for one investment entry on the dashboard. The view is a shadowed
 * frame holding a two-row grid: account number and loan amount on the top row, product name and
 * date on the bottom row. LoadDataTemplate creates a fresh tree on each call, and the labels take
 * their text from bindings on whatever item becomes the BindingContext. Named elements and static
 * resources are resolved by FindReference and FindStaticResource, which both walk parentValues in
 * order and take the first match.
 */
using Xamarin.Forms;

using EvbeRix.Controls;
using EvbeRix.Helpers;

namespace EvbeRix.Views
{
    public partial class Dashboard : ContentPage
    {
        private sealed partial class InvestmentCardLoader
        {
            /// <summary>
            /// Font families are read once while the tree is built, whereas colors set with
            /// SetDynamicResource keep tracking their resource keys afterwards.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var frame = new CustomShadowFrame
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    CornerRadius = 4f,
                    HasShadow = true,
                    HeightRequest = 80
                };
                // Dynamic resource keys keep the background and border following the "Gray-White"
                // entry if that resource is later replaced.
                frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-White");
                frame.SetDynamicResource(Frame.BorderColorProperty, "Gray-White");

                var tapGesture = new TapGestureRecognizer();
                // The command is taken from the BindingContext of the element named investList,
                // not from the item, so one command on the list's context handles taps from every
                // card.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.InvestSelectedCommand", source: FindReference("investList")));
                // The path "." passes the bound item itself as the command parameter.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                frame.GestureRecognizers.Add(tapGesture);

                var grid = new Grid
                {
                    ColumnSpacing = 0,
                    RowSpacing = 0
                };
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // Both stacks are placed in column 1 (Star), so they share whatever width column 0
                // leaves.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var topStack = new StackLayout
                {
                    Padding = new Thickness(0),
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0
                };
                Grid.SetRow(topStack, 0);
                Grid.SetColumn(topStack, 1);
                // The top row gets 16 at the start, top and end and 4 below, while the bottom row
                // uses 0 above and below, leaving a 4-unit gap between the two text lines.
                topStack.SetValue(RTLHelper.MarginProperty, new Thickness(16, 16, 16, 4));

                // StartAndExpand lets this label take the spare width, pushing the End-aligned
                // label beside it to the row's far edge.
                var accountLabel = new Label
                {
                    FontFamily = (string)FindStaticResource("Montserrat-SemiBold"),
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };
                accountLabel.SetBinding(Label.TextProperty, new Binding("AccNumber"));
                accountLabel.SetDynamicResource(Label.TextColorProperty, "Gray-900");
                topStack.Children.Add(accountLabel);

                var amountLabel = new Label
                {
                    FontFamily = (string)FindStaticResource("Montserrat-SemiBold"),
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.End,
                    HorizontalTextAlignment = TextAlignment.End
                };
                amountLabel.SetBinding(Label.TextProperty, new Binding("loanAmount"));
                // This is a fixed color rather than a dynamic resource, so the amount stays
                // ForestGreen whatever the theme keys hold.
                amountLabel.TextColor = Color.ForestGreen;
                topStack.Children.Add(amountLabel);

                grid.Children.Add(topStack);

                var bottomStack = new StackLayout
                {
                    Padding = new Thickness(0),
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0
                };
                Grid.SetRow(bottomStack, 1);
                Grid.SetColumn(bottomStack, 1);
                bottomStack.SetValue(RTLHelper.MarginProperty, new Thickness(16, 0, 16, 0));

                var productLabel = new Label
                {
                    FontFamily = (string)FindStaticResource("Montserrat-Medium"),
                    FontSize = 12,
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };
                productLabel.SetBinding(Label.TextProperty, new Binding("PrdName"));
                productLabel.SetDynamicResource(Label.TextColorProperty, "Gray-700");
                bottomStack.Children.Add(productLabel);

                var dateLabel = new Label
                {
                    FontFamily = (string)FindStaticResource("Montserrat-Medium"),
                    FontSize = 12,
                    HorizontalOptions = LayoutOptions.End,
                    HorizontalTextAlignment = TextAlignment.End
                };
                dateLabel.SetBinding(Label.TextProperty, new Binding("EPEDate"));
                dateLabel.SetDynamicResource(Label.TextColorProperty, "Gray-700");
                bottomStack.Children.Add(dateLabel);

                grid.Children.Add(bottomStack);

                frame.Content = grid;
                return frame;
            }

            /// <summary>
            /// Returns the first match for the name across parentValues, in their order, and skips
            /// entries that are not Elements. It returns null when nothing matches.
            /// </summary>
            private object FindReference(string name)
            {
                foreach (var value in parentValues)
                {
                    if (value is Element element)
                    {
                        var found = element.FindByName(name);
                        if (found != null) return found;
                    }
                }
                return null;
            }

            /// <summary>
            /// The first VisualElement in parentValues whose own Resources holds the key wins, and
            /// the application-wide dictionary is used only when none does. Callers cast the result
            /// to string, so a non-string resource under a font key throws InvalidCastException.
            /// </summary>
            private object FindStaticResource(string key)
            {
                foreach (var value in parentValues)
                {
                    if (value is VisualElement element && element.Resources != null
                        && element.Resources.TryGetValue(key, out var resource))
                        return resource;
                }
                return Application.Current.Resources[key];
            }
        }
    }
}
