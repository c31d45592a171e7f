/*
 * Feeds AccountsViewModel a login payload whose Data is the CASA list serialised to JSON, and
 * checks the balances and flags of the accounts it builds; App.LoginInfo is static state shared by
 * every test, and the assembly attribute runs the tests one at a time.
 */
using System.Linq;
using EvbeRix;
using EvbeRix.Models;
using EvbeRix.ViewModels;
using Newtonsoft.Json;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EvbeRix.Tests
{
    public class AccountsTests
    {
        [Fact]
        public void The_login_payload_gives_the_accounts_with_flags_read_back_from_the_money_text()
        {
            App.LoginInfo = new LoginData
            {
                Data = JsonConvert.SerializeObject(new
                {
                    CASA = new[]
                    {
                        new { AccNumber = "1001", PrdName = "Current", ABal = "1250.5", CBal = "1250.5", HBal = "0", Statuz = "Active" },
                        new { AccNumber = "1002", PrdName = "Savings", ABal = "-2500", CBal = "-2500", HBal = "0", Statuz = "Dormant" },
                        new { AccNumber = "1003", PrdName = "Savings", ABal = "0", CBal = "0", HBal = "0", Statuz = "ACTIVE" },
                    }
                })
            };

            var accounts = new AccountsViewModel().CASAData;

            Assert.Equal(new[] { "1,250.50", "-2,500.00", "0.00" }, accounts.Select(a => a.ABal));
            // A balance of zero still counts as credited and only the negative one does not;
            // status is matched whatever its case, so "ACTIVE" counts like "Active" while
            // "Dormant" does not.
            Assert.Equal(new[] { true, false, true }, accounts.Select(a => a.IsCredited));
            Assert.Equal(new[] { true, false, true }, accounts.Select(a => a.IsActive));
        }
    }
}
