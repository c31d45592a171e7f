/*
 * Covers password reset and password change. The reset test sends PswdReset messages through
 * MessagingCenter, as an incoming text does, and checks the temporary password fills the password
 * field. The change test checks that invalid input sends no request, and that afterwards only the
 * new password signs in.
 */
using System.Linq;
using EvbeRix.Views;
using EvbeRix.Views.Forms;
using Xamarin.Forms;
using Xunit;

namespace EvbeRix.Tests
{
    public class PasswordTests : PhoneTest
    {
        [Fact]
        public void A_reset_texts_a_temporary_password_that_fills_the_password_field_and_signs_in()
        {
            var phone = Start(Activated);
            // A text with nothing after "password:" leaves the field as it is.
            phone.Run(() => MessagingCenter.Send<string, string>("BMobile", "PswdReset", "Your password:"));
            // The field renders masked: an empty value prints nothing after the colon, while a
            // filled one prints asterisks.
            Assert.Contains("[Password: ]", Screen(phone));
            phone.Tap("Reset Password");
            phone.Type("Phone Number", "0244999999");
            phone.Tap("Reset Password");
            // An unknown number is refused by the server with its own message.
            Assert.True(Alerted(phone, "Error: Unknown account: no customer of this institution has that phone number."));

            phone.Type("Phone Number", "0244000004");
            phone.Tap("Reset Password");
            Assert.True(Alerted(phone, "Notification: A temporary password has been sent to 0244000004 by SMS."));

            phone.Tap("Login");
            // The temporary password arrives later, so the test waits until the masked field shows
            // content. After that, only the phone number needs typing.
            Assert.True(phone.WaitFor(() => Screen(phone).Contains("[Password: ********]")));
            phone.Type("Phone Number", "0244000004");
            phone.Tap("LOG IN");
            Assert.True(phone.WaitFor(() => phone.App.MainPage is MainPage));
        }

        [Fact]
        public void A_changed_password_replaces_the_old_one_once_the_new_one_is_long_enough_and_retyped()
        {
            var phone = SignIn("0244000002", "KofiPass2024");
            phone.Tap("menu.png");
            phone.Tap("Change Password");
            Assert.True(Opens<ChangePassword>(phone));
            // Requests counts loading popups so far; the two rejected attempts below must add
            // none.
            var requests = Requests(phone);
            phone.Type("Current Password", "KofiPass2024");
            phone.Type("New Password", "Kofi2026");
            // Both values are eight characters but differ in two digits, so only the mismatch
            // check can fire.
            phone.Type("Retype New Password", "Kofi2062");
            phone.Tap("Change Password");
            Assert.True(Alerted(phone, "Notification: New password and retyped password does not match!"));
            phone.Type("New Password", "Kofi26");
            phone.Tap("Change Password");
            // The length message wins here even though the values still differ, so length is
            // checked before the match.
            Assert.True(Alerted(phone, "Notification: New password must be at least 8 Characters!"));
            Assert.Equal(requests, Requests(phone));

            phone.Type("New Password", "KofiNew2026");
            phone.Type("Retype New Password", "KofiNew2026");
            phone.Tap("Change Password");
            Assert.True(Alerted(phone, "Notification: Your password has been changed. Please sign in with the new one."));
            // A successful change returns to the sign-in form; Settle lets that navigation finish
            // before typing.
            Assert.True(phone.WaitFor(() => (phone.App.MainPage as NavigationPage)?.CurrentPage is TabbedForm));
            phone.Settle();
            phone.Type("Phone Number", "0244000002");
            phone.Type("Password", "KofiPass2024");
            phone.Tap("LOG IN");
            // The server now refuses the old password.
            Assert.True(Alerted(phone, "Error: Wrong password."));
            phone.Type("Password", "KofiNew2026");
            phone.Tap("LOG IN");
            Assert.True(phone.WaitFor(() => phone.App.MainPage is MainPage));
        }
    }
}
