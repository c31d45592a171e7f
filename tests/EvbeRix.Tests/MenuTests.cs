/*
 * Exercises the side menu opened from the menu icon. The tests cover the page addresses each item
 * opens under the signed-in institution, a disabled feature, the header logo, logout and the idle
 * timeout. Opened addresses are read from phone.Browser on the UI thread. The timeout test changes
 * a static and puts it back afterwards.
 */
using System.Linq;
using System.Threading;
using EvbeRix.Services;
using EvbeRix.Views;
using EvbeRix.Views.Forms;
using Xamarin.Forms;
using Xunit;

namespace EvbeRix.Tests
{
    public class MenuTests : PhoneTest
    {
        [Fact]
        public void The_menu_opens_the_signed_in_institutions_pages_also_in_the_run_that_switched_to_it()
        {
            // These credentials sign in at a different institution than the one the default folder
            // was set up for.
            var phone = SignIn("0200000000", "TRAINING_PASSWORD_PLACEHOLDER");
            var pages = new[]
            {
                ("Home", "home"), ("Make Deposit", "wallet2acc//"), ("Make Withdrawal", "acc2wallet//"), ("Account Transfer", "transfer//"),
                ("Loans", "loans"), ("Investments", "invest"), ("Buy Airtime", "buyairtime"),
            };
            // Each item is opened from a freshly tapped menu icon; the address half of each pair
            // serves only the assertion.
            foreach (var (item, _) in pages)
            {
                phone.Tap("menu.png");
                phone.Tap(item);
            }
            // Every item must have opened the institution's base address plus its path, in menu
            // order.
            Assert.Equal(pages.Select(p => "https://trainingplus.bankhub.example/" + p.Item2), phone.Run(() => phone.Browser.ToList()));

            phone.Tap("menu.png");
            phone.Tap("Pay Bills");
            // Pay Bills opens no page for this customer and only raises a notification.
            Assert.True(Alerted(phone, "Notification: Feature not enabled on your account!"));
        }

        [Fact]
        public void The_menu_header_shows_the_institutions_logo_once_one_is_stored()
        {
            // The folder holds only the walkthrough flag, so the first run has no stored logo and
            // the header shows the bundled bmlogo.png.
            var folder = NewFolder(WalkedThrough);
            var phone = SignIn("0200000000", "TRAINING_PASSWORD_PLACEHOLDER", folder);
            phone.Tap("menu.png");
            Assert.Contains("image bmlogo.png", Screen(phone));
            phone.Stop();

            // A new start on the same folder keeps what the first sign-in stored, so this header
            // shows the institution's own logo address.
            var next = SignIn("0200000000", "TRAINING_PASSWORD_PLACEHOLDER", folder);
            next.Tap("menu.png");
            Assert.Contains("image https://trainingplus.bankhub.example/images/training-logo.png", Screen(next));
        }

        [Fact]
        public void Logout_returns_to_the_sign_in_screen()
        {
            var phone = SignIn("0244000001", "AmaPass2024");
            phone.Tap("menu.png");
            phone.Tap("Logout");

            Assert.True(Opens<TabbedForm>(phone));
        }

        [Fact]
        public void An_idle_session_ends_on_the_sign_in_screen_and_using_the_menu_restarts_its_countdown()
        {
            // SessionTimeout is static, so it is shortened here and restored in finally even when
            // an assertion fails.
            GConstants.SessionTimeout = 4;
            try
            {
                var phone = SignIn("0244000001", "AmaPass2024");
                Thread.Sleep(2500);
                phone.Tap("menu.png");
                phone.Tap("Pay Bills");
                Thread.Sleep(2500);
                // At 2.5 s the menu use restarted the 4 s countdown, so at 5 s after sign-in the
                // session is still alive.
                Assert.IsType<MainPage>(phone.App.MainPage);

                // Without further use, the session must end within the next 5 s.
                Assert.True(phone.WaitFor(() => (phone.App.MainPage as NavigationPage)?.CurrentPage is TabbedForm, 5));
            }
            finally
            {
                GConstants.SessionTimeout = 300;
            }
        }
    }
}
