using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EvbeRix.Models;
using EvbeRix.Views;
using Host;
using Newtonsoft.Json;
using Xunit;

namespace EvbeRix.Tests
{
    /// <summary>
    /// Starts the app on the phone stand-in, each start with the app's statics as a new process
    /// has them, and stops the phones when the test ends.
    /// </summary>
    public abstract class PhoneTest : IDisposable
    {
        protected static readonly object WalkedThrough = new { Walk = "True" };
        protected static readonly object Activated = new { Walk = "True", ShortName = "accra", Logo = "images/accra-logo.png" };
        protected static readonly string Outbox = Environment.GetEnvironmentVariable("BANK_SMS_OUTBOX");

        readonly List<Phone> phones = new List<Phone>();

        /// <summary>
        /// A phone's new data folder, holding the Properties given, if any.
        /// </summary>
        protected static string NewFolder(object properties = null)
        {
            var folder = Directory.CreateTempSubdirectory("phone").FullName;
            if (properties != null)
                File.WriteAllText(Path.Combine(folder, "properties.json"), JsonConvert.SerializeObject(properties));
            return folder;
        }

        protected Phone Start(string folder)
        {
            App.LoginInfo = new LoginData();
            App.FlexiUrl = null;
            App.BaseImageUrl = null;
            var phone = new Phone(folder, Outbox).Start();
            phones.Add(phone);
            phone.Settle();
            return phone;
        }

        protected Phone Start(object properties)
        {
            return Start(NewFolder(properties));
        }

        /// <summary>
        /// Signs in from the sign-in screen of a phone set up for "accra", or of the folder given.
        /// </summary>
        protected Phone SignIn(string phoneNumber, string password, string folder = null)
        {
            var phone = Start(folder ?? NewFolder(Activated));
            phone.Type("Phone Number", phoneNumber);
            phone.Type("Password", password);
            phone.Tap("LOG IN");
            Assert.True(phone.WaitFor(() => phone.App.MainPage is MainPage), "not signed in: " + string.Join(", ", phone.Run(() => phone.Alerts.ToList())));
            phone.Settle();
            return phone;
        }

        protected static string[] Screen(Phone phone)
        {
            return phone.Show().Split('\n');
        }

        protected static bool Alerted(Phone phone, string alert)
        {
            return phone.WaitFor(() => phone.Alerts.Contains(alert));
        }

        protected static bool Opens<TPage>(Phone phone)
        {
            return phone.WaitFor(() => phone.Screens.LastOrDefault() is TPage);
        }

        /// <summary>
        /// How many requests the app sent: each shows the loading popup.
        /// </summary>
        protected static int Requests(Phone phone)
        {
            return phone.Run(() => phone.Screens.Count(s => s is EvbeRix.Services.LoadingPage));
        }

        public void Dispose()
        {
            phones.ForEach(p => p.Stop());
        }
    }
}
