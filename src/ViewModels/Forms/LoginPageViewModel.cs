/*
 * Backs the sign-in screen. The login command checks the username and password, posts them with
 * the institution ShortName to App.AuthUrl, and on success stores the returned values in
 * App.LoginInfo and Application.Current.Properties, builds the session URLs and replaces the main
 * page. The reset command posts a password-reset request for the entered username and shows the
 * server's message. The setup command opens the app setup page. A temporary password that arrives
 * in a "PswdReset" message is pulled out of the text and put into Password, so the bound field
 * shows it.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using EvbeRix;
using EvbeRix.Views;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using EvbeRix.Models;
using EvbeRix.Services;

namespace EvbeRix.ViewModels.Forms
{
    [Preserve(AllMembers = true)]
    public class LoginPageViewModel : LoginViewModel
    {
        /// <summary>
        /// Backing field of Password; LoginClicked reads it directly, so it always holds the same
        /// value as the property.
        /// </summary>
        string password;
        public string Logo { get; set; }

        public LoginPageViewModel()
        {
            LoginCommand = new Command(LoginClicked);
            ResetCommand = new Command(ResetClicked);
            SetupAppCMD = new Command(SetupAppClicked);
            // When Comm.isEmpty reports the stored logo as empty (called with 5), the bundled
            // bmlogo.png is shown instead.
            if(Comm.isEmpty(App.LoginInfo.Logo, 5)){
                Logo = "bmlogo.png";
            }
            else
            {
                Logo = App.LoginInfo.Logo;
            }
            // Each view model of the sign-in screen subscribes for itself, so the temporary password
            // reaches the one that the password field binds.
            MessagingCenter.Subscribe<string, string>(this, "PswdReset", tempPasswordReceived);
        }

        /// <summary>
        /// The message must contain "assword:" followed by a space and the password. "temporary
        /// password: Ab12 now" splits into "assword:", "Ab12", "now", giving "Ab12". A text
        /// without "assword:", or with nothing after it, leaves the password as it is.
        /// </summary>
        private void tempPasswordReceived(string arg, string temppassword)
        {
            if (temppassword.IndexOf("assword:") < 0)
                return;
            var idx = temppassword.Substring(temppassword.IndexOf("assword:"));

            // Splits on single spaces, so two spaces after the colon make spt[1] empty and set
            // Password to an empty string.
            var spt = idx.Split(' ');
            if (spt.Length < 2)
                return;
            Password = spt[1].Trim();
        }

        public string Password
        {
            get
            {
                return password;
            }
            set
            {
                // Returning on an equal value stops PropertyChanged from firing again when a
                // two-way binding writes back the same text.
                if (password == value)
                    return;

                password = value;

                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The page binds to these commands; the constructor creates them.
        /// </summary>
        public Command LoginCommand { get; set; }
        public Command ResetCommand { get; set; }
        public Command SetupAppCMD { get; set; }

        private async void LoginClicked(object obj)
        {
            LoginData lg = new LoginData();
            lg.ApiEndpoint = App.AuthUrl;
            var payload = new Dictionary<string, string>()
                        {
                        };
            // Username is checked first, then the password. Either failure shows an alert and
            // returns before any popup or request.
            if (Comm.isEmpty(Username, 5))
            {
                Comm.Alert("Notification", "Invalid username! ", "OK");
                return;
            }
            if (Comm.isEmpty(password, 5))
            {
                Comm.Alert("Notification", "Password is required! ", "OK");
                return;
            }
            // This exact username and password pair switches ShortName to "trainingplus". It also
            // saves the value in the app properties before the payload is built, so this request
            // already carries it.
            if (Username.Equals("0200000000") && password.Equals("TRAINING_PASSWORD_PLACEHOLDER"))
            {
                var shortn = "trainingplus";
                Application.Current.Properties["ShortName"] = shortn;
                App.LoginInfo.ShortName = shortn;
            }
            payload["username"] = Username;
            payload["pswd"] = Password;
            payload["action"] = "login";
            payload["ShortName"] = App.LoginInfo.ShortName;

            var headers = new Dictionary<string, string>()
                        {
                          { "Authorization", "EvbeRix" }
                        };
            // The loading popup is pushed before the request and popped inside the task as soon as
            // the response arrives, before the result is handled.
            await PopupNavigation.Instance.PushAsync(new LoadingPage("Please Wait..."));
            // The post runs on a worker thread. Page changes and alerts touch the UI, so they are
            // sent back through Device.BeginInvokeOnMainThread.
            await Task.Run(async () =>
            {
                var resp = await Comm.Post(lg.ApiEndpoint, payload);
                PopupNavigation.Instance.PopAsync();
                Device.BeginInvokeOnMainThread(() =>
                {
                    var status = Comm.GetDictValue(resp, "status");
                    var message = Comm.GetDictValue(resp, "message");
                    // Only the exact status "success" counts; any other value shows the server's
                    // message as an error.
                    if (status.Equals("success"))
                    {
                        Application.Current.Properties["Logo"] = Comm.GetDictValue(resp, "Logo");
                        Application.Current.Properties["InstName"] = Comm.GetDictValue(resp, "InstName");
                        App.LoginInfo.ApiKey = Comm.GetDictValue(resp, "ApiKey");
                        App.LoginInfo.userID = Comm.GetDictValue(resp, "userID");
                        App.LoginInfo.Data = Comm.GetDictValue(resp, "data");
                        App.LoginInfo.UPhone = Username.Trim();
                        // The session's institution, also when it was activated or switched in
                        // this run.
                        App.FlexiUrl = "https://" + App.LoginInfo.ShortName + ".bankhub.example/";
                        App.BaseImageUrl = "https://" + App.LoginInfo.ShortName + ".bankhub.example/AIMG/" + App.LoginInfo.ShortName + "/customers/";
                        // Replacing MainPage drops the login page from navigation. The countdown
                        // timer starts only after a successful sign-in.
                        Application.Current.MainPage = new MainPage();
                        GConstants.countdowntimer();
                    }
                    else
                    {
                        Comm.Alert("Error", message, "OK");
                    }
                });
            });

        }
        /// <summary>
        /// Sends the username as "customer" with no local check, so an empty username is still
        /// posted.
        /// </summary>
        private async void ResetClicked(object obj)
        {
            LoginData lg = new LoginData();
            lg.ApiEndpoint = App.AuthUrl;
            var payload = new Dictionary<string, string>()
                        {
                        };
            payload["customer"] = Username;
            payload["action"] = "resetPassword";
            payload["ShortName"] = App.LoginInfo.ShortName;
            var headers = new Dictionary<string, string>()
                        {
                          { "Authorization", "EvbeRix" }
                        };
            await PopupNavigation.Instance.PushAsync(new LoadingPage("Please Wait..."));
            await Task.Run(async () =>
            {
                var resp = await Comm.Post(lg.ApiEndpoint, payload);
                PopupNavigation.Instance.PopAsync();
                Device.BeginInvokeOnMainThread(() =>
                {
                    var status = Comm.GetDictValue(resp, "status");
                    var message = Comm.GetDictValue(resp, "message");
                    // The server's message is shown in both cases; only the alert title differs.
                    if (status.Equals("success"))
                    {
                        Comm.Alert("Notification", message, "OK");
                    }
                    else
                    {
                        Comm.Alert("Error", message, "OK");
                    }
                });
            });
        }
        /// <summary>
        /// Wrapping the setup page in a NavigationPage gives the modal its own navigation stack and
        /// bar.
        /// </summary>
        private async void SetupAppClicked(object obj)
        {
            await Application.Current.MainPage.Navigation.PushModalAsync(
                new NavigationPage(new AppSetupPage())
                );
        }
    }
}
