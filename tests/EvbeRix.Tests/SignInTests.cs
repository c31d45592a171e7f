/*
 * Checks signing in. A customer lands on MainPage with the dashboard tab showing. A wrong password
 * shows the server's message and a too-short number is stopped before sending. The training
 * credentials resolve to their own institution.
 */
using EvbeRix.Views;
using Xamarin.Forms;
using Xunit;

namespace EvbeRix.Tests
{
    public class SignInTests : PhoneTest
    {
        [Fact]
        public void A_customer_signs_in_to_the_menu_over_their_own_dashboard()
        {
            var phone = SignIn("0244000001", "AmaPass2024");

            var main = (MainPage)phone.App.MainPage;
            // The detail is a NavigationPage whose current page must be HomeTab.
            Assert.IsType<HomeTab>(((NavigationPage)main.Detail).CurrentPage);
            Assert.Contains("Ama Mensah", Screen(phone));
        }

        [Fact]
        public void A_wrong_password_shows_the_servers_message_and_a_short_number_is_not_sent()
        {
            var phone = Start(Activated);
            phone.Type("Phone Number", "0244000001");
            phone.Type("Password", "NotHerPassword");
            phone.Tap("LOG IN");
            Assert.True(Alerted(phone, "Error: Wrong password."));

            phone.Type("Phone Number", "0244");
            phone.Tap("LOG IN");
            // The trailing space is part of the expected text, since Alerted matches whole alerts.
            Assert.True(Alerted(phone, "Notification: Invalid username! "));
            // Only the wrong-password attempt reached the server; the four-digit number was
            // refused locally, so one loading popup in total.
            Assert.Equal(1, Requests(phone));
        }

        [Fact]
        public void The_training_pair_signs_in_at_trainingplus()
        {
            var phone = SignIn("0200000000", "TRAINING_PASSWORD_PLACEHOLDER");

            // ShortName is taken from the sign-in, even though the folder was set up for another
            // institution.
            Assert.Equal("trainingplus", App.LoginInfo.ShortName);
            Assert.Contains("Training Customer", Screen(phone));
        }
    }
}
