/*
 * Collects the current, new and retyped passwords from bound fields and sends them to the
 * authentication endpoint when the ChangePassword command runs. Input is checked first, then the
 * request runs on a background task behind a loading popup, and the reply is handled back on the
 * main thread. On success the app's main page is replaced by a navigation page holding the tabbed
 * form.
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
using EvbeRix.ViewModels;
using EvbeRix.Views.Forms;

namespace EvbeRix.ViewModels
{
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public class ChangePasswordViewModel : BaseViewModel
    {

        private string curPassword;
        private string newPassword;
        private string rePassword;

        public string CurPassword
        {
            get { return curPassword; }

            set
            {
                // Setting the same value returns early, so PropertyChanged is raised only on a
                // real change; the other two setters follow the same pattern.
                if (curPassword == value)
                {
                    return;
                }
                curPassword = value;
                this.NotifyPropertyChanged("CurPassword");
            }
        }
        public string NewPassword
        {
            get { return newPassword; }

            set
            {
                if (newPassword == value)
                {
                    return;
                }
                newPassword = value;
                this.NotifyPropertyChanged("NewPassword");
            }
        }
        public string RePassword
        {
            get { return rePassword; }

            set
            {
                if (rePassword == value)
                {
                    return;
                }
                rePassword = value;
                this.NotifyPropertyChanged("RePassword");
            }
        }
        public Command ChangePassword { get; set; }
        public ChangePasswordViewModel()
        {
            ChangePassword = new Command((sender) => ChangePasswordClicked(sender));
        }
        private async void ChangePasswordClicked(object sender)
        {
            LoginData lg = new LoginData();
            lg.ApiEndpoint = App.AuthUrl;

            // The payload is built before validation, and the user name sent is the phone number
            // from the login info.
            var payload = new Dictionary<string, string>();
            payload["username"] = App.LoginInfo.UPhone;
            payload["pswd"] = this.CurPassword;
            payload["NewPassword"] = this.NewPassword;
            payload["RePassword"] = this.RePassword;
            payload["action"] = "changePassword";

            // Checks run in order and the first one that fails shows its alert and returns, so no
            // request is sent; a new password that differs from the retyped one in any character,
            // letter case included, is rejected.
            if (Comm.isEmpty(CurPassword, 5))
            {
                Comm.Alert("Notification", "Invalid Current Password! ", "OK");
                return;
            }
            else if (Comm.isEmpty(NewPassword, 8))
            {
                Comm.Alert("Notification", "New password must be at least 8 Characters!", "OK");
                return;
            }
            else if (!NewPassword.Equals(RePassword))
            {
                Comm.Alert("Notification", "New password and retyped password does not match!", "OK");
                return;
            }
            await PopupNavigation.Instance.PushAsync(new LoadingPage("Please Wait..."));
            // Work inside Task.Run leaves the UI thread, so the alerts and the page change are
            // sent back with Device.BeginInvokeOnMainThread.
            await Task.Run(async () =>
            {
                Dictionary<string, string> resp = await Comm.Post(lg.ApiEndpoint, payload);
                PopupNavigation.Instance.PopAsync();

                Device.BeginInvokeOnMainThread(() =>
                {
                    var status = Comm.GetDictValue(resp, "status");
                    var message = Comm.GetDictValue(resp, "message");
                    // Only an exact, case-sensitive "success" status counts; any other value shows
                    // the server message as an error and keeps the user on this page.
                    if (status.Equals("success"))
                    {
                        Comm.Alert("Notification", message, "OK");
                        Application.Current.MainPage = new NavigationPage(new TabbedForm());
                    }
                    else
                        Comm.Alert("Error", message, "OK");
                });
            });

        }
    }
}
