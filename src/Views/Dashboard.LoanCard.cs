/*
 * Builds, in code, the card shown for one loan entry: a shadowed frame holding a two-row grid,
 * with customer name and amount on the first row and description and date on the second. Every
 * label binds to a property name without a source, so the values come from whatever binding
 * context the card receives. The tap gesture alone binds explicitly to loansList, so the command
 * comes from the list's context while the tapped entry travels as its parameter.
 */
using EvbeRix.Controls;
using EvbeRix.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvbeRix.Views
{
    public partial class Dashboard : ContentPage
    {
        /// <summary>
        /// Each call creates a new set of labels, rows, frame and gesture, so no view or binding is
        /// shared between the cards it produces.
        /// </summary>
        internal object LoadDataTemplate()
        {
            var customerNameLabel = new Label
            {
                FontFamily = (string)Application.Current.Resources["Montserrat-SemiBold"],
                FontSize = 14,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            customerNameLabel.SetBinding(Label.TextProperty, "CustomerName");
            // A dynamic resource re-reads "Gray-900" when that resource entry changes, whereas a
            // plain assignment would keep the first colour.
            customerNameLabel.SetDynamicResource(Label.TextColorProperty, "Gray-900");

            var transactionAmountLabel = new Label
            {
                FontFamily = (string)Application.Current.Resources["Montserrat-SemiBold"],
                FontSize = 14,
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End
            };
            transactionAmountLabel.SetBinding(Label.TextProperty, "TransactionAmount");
            // The text colour follows IsCredited through the app-level BooleanToColorConverter,
            // which receives the string "5" as its converter parameter.
            transactionAmountLabel.SetBinding(Label.TextColorProperty, new Binding("IsCredited", converter: (Application.Current.Resources["BooleanToColorConverter"] as IValueConverter), converterParameter: "5"));

            var firstRow = new StackLayout
            {
                Padding = 0,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,

                Children =
                {
                    customerNameLabel,
                    transactionAmountLabel
                }
            };
            // Both rows go in column 1, the star column; column 0 holds no child and is
            // Auto-sized, so it takes no width.
            Grid.SetRow(firstRow, 0);
            Grid.SetColumn(firstRow, 1);
            firstRow.SetValue(RTLHelper.MarginProperty, new Thickness(0, 16, 16, 4));

            var transactionDescriptionLabel = new Label
            {
                FontFamily = (string)Application.Current.Resources["Montserrat-Medium"],
                FontSize = 12,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            transactionDescriptionLabel.SetBinding(Label.TextProperty, "TransactionDescription");
            transactionDescriptionLabel.SetDynamicResource(Label.TextColorProperty, "Gray-700");

            var dateLabel = new Label
            {
                FontFamily = (string)Application.Current.Resources["Montserrat-Medium"],
                FontSize = 12,
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End
            };
            // The format gives a two-digit day, the abbreviated month name for the current culture
            // and a four-digit year.
            dateLabel.SetBinding(Label.TextProperty, new Binding("Date", stringFormat: "{0:dd MMM yyyy}"));
            dateLabel.SetDynamicResource(Label.TextColorProperty, "Gray-700");

            var secondRow = new StackLayout
            {
                Padding = 0,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,

                Children =
                {
                    transactionDescriptionLabel,
                    dateLabel
                }
            };
            Grid.SetRow(secondRow, 1);
            Grid.SetColumn(secondRow, 1);
            secondRow.SetValue(RTLHelper.MarginProperty, new Thickness(0, 0, 16, 0));

            // The fixed 80-unit height bounds the card, while the two Auto rows take only the
            // height their labels need.
            var frame = new CustomShadowFrame
            {
                Margin = 0,
                Padding = 0,
                CornerRadius = 4,
                HasShadow = true,
                HeightRequest = 80,
                Content = new Grid
                {
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                    Margin = new Thickness(16, 0),
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    },

                    Children =
                    {
                        firstRow,
                        secondRow
                    }
                }
            };
            frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-White");
            frame.SetDynamicResource(Frame.BorderColorProperty, "Gray-White");

            var tapGesture = new TapGestureRecognizer();
            // Binding to loansList makes the path run through the list's BindingContext, because
            // the card's own context is the single entry, which does not expose this command.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.LoanSelectedCommand", source: loansList));
            // The path "." binds to the card's whole binding context, so the command receives the
            // tapped entry itself.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            frame.GestureRecognizers.Add(tapGesture);

            return frame;
        }
    }
}
