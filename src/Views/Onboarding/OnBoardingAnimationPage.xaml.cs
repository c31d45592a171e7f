/*
 * Shows one title-and-text slide at a time under a single button; each press advances the index
 * and redraws, and a press on the last slide ends the walkthrough instead.
 */
using EvbeRix.Views.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvbeRix.Views.Onboarding
{
    /// <summary>
    /// The walkthrough of the first start. Its last step stores "Walk" = "True", so later starts
    /// open the sign-in screen directly, and opens it.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnBoardingAnimationPage : ContentPage
    {
        /// <summary>
        /// Each pair is the title, then the body text.
        /// </summary>
        static readonly string[][] slides =
        {
            new[] { "Welcome", "Your bank in your pocket, wherever you are." },
            new[] { "Your accounts", "See your balances and the history of every account." },
            new[] { "Loans and investments", "Follow your loans, their schedules and your investments." },
        };

        int slide;

        public OnBoardingAnimationPage()
        {
            InitializeComponent();
            NextButton.Command = new Command(Next);
            ShowSlide();
        }

        void ShowSlide()
        {
            SlideTitle.Text = slides[slide][0];
            SlideText.Text = slides[slide][1];
            // With three slides, only index 2 shows GET STARTED.
            NextButton.Text = slide == slides.Length - 1 ? "GET STARTED" : "NEXT";
        }

        void Next()
        {
            // Pre-increment: with three slides, a press on slide 2 makes the index 3, which fails
            // this test and falls through to ending the walkthrough.
            if (++slide < slides.Length)
            {
                ShowSlide();
                return;
            }
            Application.Current.Properties["Walk"] = "True";
            Application.Current.MainPage = new NavigationPage(new TabbedForm());
        }
    }
}
