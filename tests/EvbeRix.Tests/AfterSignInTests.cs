/*
 * Checks what a signed-in customer sees and can open: the dashboard's loan and investment tabs, a
 * loan's schedule, an investment's details, the accounts list, transactions per account and the
 * profile. Each test signs in with the same credentials, taps or picks on the rendered screen,
 * then compares a run of screen lines found by After against expected text. Because of this, the
 * exact marker line and the line order both matter. A trailing "(red)" marks values the screen
 * draws in red.
 */
using System.Linq;
using EvbeRix.Views;
using Host;
using Xunit;

namespace EvbeRix.Tests
{
    public class AfterSignInTests : PhoneTest
    {
        Phone SignedIn()
        {
            return SignIn("0244000001", "AmaPass2024");
        }

        // The lines that follow the line given, on screen.
        static string[] After(Phone phone, string line, int count)
        {
            // SkipWhile drops lines up to the first exact match and Skip(1) drops the match
            // itself. If the line never appears, or fewer than count lines follow, the array comes
            // back shorter and the Assert.Equal fails.
            return Screen(phone).SkipWhile(l => l != line).Skip(1).Take(count).ToArray();
        }

        [Fact]
        public void The_dashboard_shows_the_customer_their_loans_and_investments_and_toggles_the_menu()
        {
            var phone = SignedIn();
            // The two lines after the menu icon are the customer's photo address and name.
            Assert.Equal(new[] { "image https://accra.bankhub.example/AIMG/accra/customers/C1001.jpg", "Ama Mensah" }, After(phone, "image menu.png", 2));
            // The asterisk marks LOANS as the selected tab. Each loan renders as four lines
            // (account, red balance, product, end date). Taking nine lines, two loans times four
            // plus the INVESTMENTS tab line, proves there are exactly two loans.
            Assert.Equal(new[] { "3001000011", "5000.00 (red)", "Salary Loan", "15 Jan 2027", "3001000012", "12000.00 (red)", "Business Loan", "01 Jun 2027", "tab INVESTMENTS" },
                After(phone, "tab LOANS *", 9));
            phone.Tap("INVESTMENTS");
            // Once the tab switches, the asterisk moves to INVESTMENTS. Investments print amounts
            // with thousands separators and dash-formatted dates, unlike the loan rows.
            Assert.Equal(new[] { "4001000011", "2,000.00", "01-Mar-2027" }, After(phone, "tab INVESTMENTS *", 3));

            // Each tap on the menu icon flips IsPresented on the MainPage, so a second tap must
            // close it.
            phone.Tap("menu.png");
            Assert.True(((MainPage)phone.App.MainPage).IsPresented);
            phone.Tap("menu.png");
            Assert.False(((MainPage)phone.App.MainPage).IsPresented);
        }

        [Fact]
        public void Tapping_a_loan_opens_its_schedule_from_the_server()
        {
            var phone = SignedIn();
            phone.Tap("3001000012");

            // Opens waits until ViewLoan is the last screen pushed. The details then follow the
            // name line in a fixed order.
            Assert.True(Opens<ViewLoan>(phone));
            Assert.Equal(new[] { "Loan Account: 3001000012", "Repayment Account: 1001000011", "Product: Business Loan", "Branch: Osu", "Loan Amount: 12,000.00" },
                After(phone, "Ama Mensah", 5));
            // Only the end date's presence is checked, not its position.
            Assert.Contains("End Date: 01-Jun-2027", Screen(phone));
        }

        [Fact]
        public void Tapping_an_investment_opens_its_details()
        {
            var phone = SignedIn();
            // The investment row exists only on that tab, so INVESTMENTS must be tapped first.
            phone.Tap("INVESTMENTS");
            phone.Tap("4001000011");

            Assert.True(Opens<ViewInvest>(phone));
            Assert.Equal(new[] { "Investment Account: 4001000011", "Source Account: 1001000011", "Amount Invested: 2,000.00", "Interest Rate: 12%" },
                After(phone, "Ama Mensah", 4));
        }

        [Fact]
        public void The_accounts_show_a_negative_balance_and_an_inactive_status_in_red()
        {
            var phone = SignedIn();
            phone.Tap("Customer Accounts");

            // The marker must equal the page's title line exactly, tabs and Refresh included. Each
            // account renders as number, balance, type and status.
            Assert.Equal(new[] { "1001000011", "1,250.50", "Current Account", "Active", "1001000012", "-320.00 (red)", "Savings Account", "Dormant (red)" },
                After(phone, "== Accounts \"Customer Accounts\"   tabs: Dashboard | Customer Accounts | Transactions History | Profile   (Refresh)", 8));
        }

        [Fact]
        public void Transactions_load_for_the_chosen_account_and_the_server_refuses_others_and_dead_sessions()
        {
            var phone = SignedIn();
            phone.Tap("Transactions History");
            Assert.Contains("<Select Account: >  Ama Mensah - 1001000011 | Ama Mensah - 1001000012", Screen(phone));

            phone.Pick("1001000011");
            // Transactions load after the pick, so the test waits for a known description before
            // reading lines.
            Assert.True(phone.WaitFor(() => Screen(phone).Contains("Salary November")));
            Assert.Equal(new[] { "1001000011", "3,000.00", "Salary November", "25 Nov 2026", "1001000011", "450.00 (red)", "Loan repayment", "28 Nov 2026" },
                After(phone, "<Select Account: Ama Mensah - 1001000011>  Ama Mensah - 1001000011 | Ama Mensah - 1001000012", 8));

            // Setting AccNumber on the UI thread bypasses the picker, so the refusal must come
            // from the server. The earlier rows must then be gone from the screen.
            phone.Run(() => App.LoginInfo.AccNumber = "2001000011");
            phone.Tap("Refresh");
            Assert.True(Alerted(phone, "Error: Account 2001000011 is not one of yours."));
            Assert.DoesNotContain("Salary November", Screen(phone));

            // With the ApiKey replaced, the next pick gets the server's expired-session message.
            phone.Run(() => App.LoginInfo.ApiKey = "ended");
            phone.Pick("1001000012");
            Assert.True(Alerted(phone, "Error: Your session has expired. Please sign in again."));
        }

        [Fact]
        public void The_profile_shows_the_customers_photo_name_and_branch()
        {
            var phone = SignedIn();
            phone.Tap("Profile");

            Assert.Equal(new[] { "image https://accra.bankhub.example/AIMG/accra/customers/C1001.jpg", "Ama Mensah", "Branch", "Osu" },
                After(phone, "== ChatProfilePage \"Profile\"   tabs: Dashboard | Customer Accounts | Transactions History | Profile", 4));
        }
    }
}
