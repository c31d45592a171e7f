/*
 * Drives the setup page through the phone host and checks the outcome: the alert shown, whether a
 * request was sent, the institution stored and reused on a fresh start from the same folder, and
 * that a bank text fills the codes of the open setup page but not of one closed by Back.
 */
using System.IO;
using System.Linq;
using EvbeRix.ViewModels;
using EvbeRix.Views;
using Xamarin.Forms;
using Xunit;

namespace EvbeRix.Tests
{
    public class ActivationTests : PhoneTest
    {
        [Fact]
        public void Setup_app_stores_the_institution_that_the_next_start_uses()
        {
            // The same folder is given to the second start below, which is how the stored
            // institution is seen to survive a restart.
            var folder = NewFolder(WalkedThrough);
            var phone = Start(folder);
            phone.Tap("Setup App");
            Assert.True(Opens<AppSetupPage>(phone));
            phone.Type("Institution Code", "ACB01");
            phone.Type("Customer Phone Number", "0244000003");
            phone.Type("Activation Code", "58213");
            phone.Tap("Activate");

            Assert.True(Alerted(phone, "Notification: The app is activated for Accra Community Bank."));
            Assert.True(phone.WaitFor(() => phone.App.MainPage.Navigation.ModalStack.Count == 0));
            Assert.Equal(new object[] { "accra", "images/accra-logo.png", "Accra Community Bank" },
                phone.Run(() => new[] { "ShortName", "Logo", "InstName" }.Select(k => phone.App.Properties[k]).ToArray()));
            phone.Stop();

            var next = Start(folder);
            Assert.Contains("image https://accra.bankhub.example/images/accra-logo.png", Screen(next));
        }

        [Fact]
        public void A_short_code_is_not_sent_and_a_wrong_one_shows_the_servers_message()
        {
            var phone = Start(WalkedThrough);
            phone.Tap("Setup App");
            Assert.True(Opens<AppSetupPage>(phone));
            phone.Type("Institution Code", "KRB01");
            phone.Type("Customer Phone Number", "0200111222");
            phone.Type("Activation Code", "7319");
            phone.Tap("Activate");
            Assert.True(Alerted(phone, "Notification: Invalid Activation Code!"));
            // The four-digit code is rejected before any request goes out, so the count stays 0;
            // the five-digit code typed next does reach the server, whose own message becomes the
            // alert.
            Assert.Equal(0, Requests(phone));

            phone.Type("Activation Code", "73191");
            phone.Tap("Activate");
            Assert.True(Alerted(phone, "Error: Wrong activation code for this phone number."));
        }

        [Fact]
        public void The_banks_activation_text_fills_in_the_codes_of_the_open_setup_page()
        {
            var phone = Start(WalkedThrough);
            phone.Tap("Setup App");
            Assert.True(Opens<AppSetupPage>(phone));
            // The first page's view model is kept so that, once Back has closed that page, the
            // test can check that the text did not fill its fields.
            var closed = (SetupAppViewModel)phone.Run(() => phone.Screens.Last().BindingContext);
            phone.Back();
            phone.Tap("Setup App");
            Assert.True(phone.WaitFor(() => phone.Screens.Count(s => s is AppSetupPage) == 2));

            // A text too short to hold both codes leaves the fields as they are.
            phone.Run(() => MessagingCenter.Send<string, string>("BMobile", "InstCode", "Inst KRB01"));
            // The text is appended to the outbox file as the bank server would write it; the
            // trailing newline matters because SmsReader holds back an unfinished line until a
            // later read.
            File.AppendAllText(Outbox, "Your app activation: Inst KRB01 Code 73190\n");

            Assert.True(phone.WaitFor(() => Screen(phone).Contains("[Institution Code: KRB01]") && Screen(phone).Contains("[Activation Code: 73190]")));
            Assert.Null(closed.InstCode);
        }
    }
}
