/*
 * Activates the app for an institution: the user or an incoming SMS fills the institution code and
 * activation code, the user enters the customer ID, and ActivateApp sends all three to the
 * authentication endpoint. The constructor starts listening for SMS text at once through
 * MessagingCenter and a platform service. A successful reply stores the institution's short name,
 * logo and name in the application properties, copies the short name into the login info and
 * closes the modal setup page.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Essentials = Xamarin.Essentials;
using EvbeRix.Models;
using EvbeRix.Services;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;

namespace EvbeRix.ViewModels
{
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public class SetupAppViewModel : BaseViewModel
    {

        private string iInst;
        /// <summary>
        /// Backs CustomerID despite its name; the value is validated as a customer phone number.
        /// </summary>
        private string iPhone;
        private string iCode;

        public string InstCode
        {
            get { return iInst; }

            set
            {
                // Unchanged values return early so bindings are notified only on change; this also
                // lets OtpRecieved set the codes and have bound fields update.
                if (iInst == value)
                {
                    return;
                }
                iInst = value;
                this.NotifyPropertyChanged("InstCode");
            }
        }
        public string CustomerID
        {
            get { return iPhone; }

            set
            {
                if (iPhone == value)
                {
                    return;
                }
                iPhone = value;
                this.NotifyPropertyChanged("CustomerID");
            }
        }
        public string ActivationCode
        {
            get { return iCode; }

            set
            {
                if (iCode == value)
                {
                    return;
                }
                iCode = value;
                this.NotifyPropertyChanged("ActivationCode");
            }
        }
        public Command ActivateApp { get; set; }
        public SetupAppViewModel()
        {
            ActivateApp = new Command((sender) => ActivateClicked(sender));
            ReadSMS();
        }

        /// <summary>
        /// It subscribes before asking the platform to read SMS, so a message that arrives at once
        /// is still caught. The subscription of an earlier setup view model is dropped first, so
        /// only the newest one handles the text.
        /// </summary>
        private async void ReadSMS()
        {
            MessagingCenter.Unsubscribe<string, string>("BMobile", "InstCode");
            MessagingCenter.Subscribe<string, string>("BMobile", "InstCode", OtpRecieved);

            DependencyService.Get<IBaseUrl>().GetSMS();
        }
        private async void ActivateClicked(object sender)
        {
            LoginData lg = new LoginData();
            lg.ApiEndpoint = App.AuthUrl;

            // The payload is built before validation; the checks below run in order and the first
            // failure alerts and returns without sending anything.
            var payload = new Dictionary<string, string>();
            payload["InstCode"] = this.InstCode;
            payload["ActivationCode"] = this.ActivationCode;
            payload["CustomerID"] = this.CustomerID;
            payload["action"] = "activateApp";

            var headers = new Dictionary<string, string>();
            headers["Authorization"] = "EvbeRix";

            if (Comm.isEmpty(InstCode, 5))
            {
                Comm.Alert("Notification", "Invalid Institution Code! ", "OK");
                return;
            }
            else if (Comm.isEmpty(ActivationCode, 5))
            {
                Comm.Alert("Notification", "Invalid Activation Code!", "OK");
                return;
            }
            else if (Comm.isEmpty(CustomerID, 9))
            {
                Comm.Alert("Notification", "Invalid Customer Phone Number!", "OK");
                return;
            }
            await PopupNavigation.Instance.PushAsync(new LoadingPage("Please Wait..."));
            // The post runs off the UI thread; the alerts, property writes and modal pop are sent
            // back with Device.BeginInvokeOnMainThread.
            await Task.Run(async () =>
            {
                Dictionary<string, string> resp = await Comm.Post(lg.ApiEndpoint, payload);
                PopupNavigation.Instance.PopAsync();

                Device.BeginInvokeOnMainThread(() =>
                {
                    var status = Comm.GetDictValue(resp, "status");
                    var message = Comm.GetDictValue(resp, "message");
                    // Only an exact "success" status stores the institution details; any other
                    // status shows the server message and leaves the setup page open.
                    if (status.Equals("success"))
                    {
                        Comm.Alert("Notification", message, "OK");
                        var siName = Comm.GetDictValue(resp, "ShortName");
                        Application.Current.Properties["ShortName"] = siName;
                        Application.Current.Properties["Logo"] = Comm.GetDictValue(resp, "Logo");
                        Application.Current.Properties["InstName"] = Comm.GetDictValue(resp, "InstName");
                        App.LoginInfo.ShortName = siName;
                        // Closing the modal returns to the page beneath; the stored short name is
                        // sent later by requests such as the loan schedule call.
                        Application.Current.MainPage.Navigation.PopModalAsync();
                    }
                    else
                        Comm.Alert("Error", message, "OK");
                });
            });

        }
        /// <summary>
        /// The message text must contain "Inst" followed by space-separated words. For example,
        /// "Inst ABC12 Code 98765" gives InstCode ABC12 and ActivationCode 98765. A text without
        /// "Inst", or with fewer than four words from it, leaves the fields as they are.
        /// </summary>
        private void OtpRecieved(string arg1, string otpValue)
        {
            if (otpValue.IndexOf("Inst") < 0)
                return;
            // Words are split on single spaces, so two spaces in a row give an empty word and
            // shift the positions; text before the first "Inst" is dropped, and the word after the
            // institution code is skipped.
            string[] words = otpValue.Substring(otpValue.IndexOf("Inst")).Split(' ');
            if (words.Length < 4)
                return;
            InstCode = words[1].Trim();
            ActivationCode = words[3].Trim();
        }

    }
}
