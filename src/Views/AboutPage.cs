/*
 * A page built in code that shows a fixed description in a single label with a 16-unit margin.
 */
using Xamarin.Forms;

namespace EvbeRix.Views
{
    public class AboutPage : ContentPage
    {
        public AboutPage()
        {
            Title = "About";
            Content = new Label
            {
                Margin = new Thickness(16),
                Text = "The mobile app of your bank: your accounts, loans and investments."
            };
        }
    }
}
