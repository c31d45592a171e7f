/*
 * A popup built in code: a white spinning indicator above a white message line, both centred.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace EvbeRix.Services
{
    /// <summary>
    /// The popup shown while a request to the bank runs.
    /// </summary>
    public class LoadingPage : PopupPage
    {
        public LoadingPage(string message)
        {
            // The message text is also kept as the page Title.
            Title = message;
            Content = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Children =
                {
                    new ActivityIndicator { IsRunning = true, Color = Color.White },
                    new Label { Text = message, TextColor = Color.White }
                }
            };
        }
    }
}
