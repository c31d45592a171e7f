/*
 * Starts the app by registering the Syncfusion license, loading the XAML and telling Android to
 * resize the window when the soft keyboard opens. It then restores the stored ShortName and Logo
 * from Application.Current.Properties into the shared LoginInfo, and builds FlexiUrl and
 * BaseImageUrl from ShortName. Last, it picks the first page: onboarding until the stored "Walk"
 * value reads "True", then TabbedForm.
 */
using Xamarin.Forms;
using EvbeRix.Themes;
using Syncfusion.Licensing;
using EvbeRix.Models;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Application = Xamarin.Forms.Application;
using EvbeRix.Views;
using EvbeRix.Services;
using EvbeRix.Views.Onboarding;
using EvbeRix.Views.Forms;

namespace EvbeRix
{
    public partial class App : Xamarin.Forms.Application
    {

        /// <summary>
        /// Set from the stored ShortName at start and again at sign-in, as is FlexiUrl; null before.
        /// </summary>
        public static string BaseImageUrl { get; set; }
        /// <summary>
        /// AuthUrl and AppUrl are fixed, unlike FlexiUrl, which depends on ShortName.
        /// </summary>
        public static string AuthUrl { get; } = "https://api.bankhub.example/api/AppAuth/";
        public static string AppUrl { get; } = "https://api.bankhub.example/api/App/";
        public static string FlexiUrl { get; set; }



        /// <summary>
        /// Starts as an empty LoginData, so the constructor can set its fields with no null check.
        /// </summary>
        public static LoginData LoginInfo { get; set; } = new LoginData();


        public App()
        {

            //Syncfusion Key
            SyncfusionLicenseProvider.RegisterLicense("YOUR-SYNCFUSION-LICENSE-KEY");


            InitializeComponent();

            Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application.SetWindowSoftInputModeAdjust(this, Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Resize);

            // Only warns; startup goes on and a page is still shown offline.
            if (Xamarin.Essentials.Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                EvbeRix.Services.Comm.Alert("Notification", "Please check your internet connection!", "OK");
            }



            if (Application.Current.Properties.ContainsKey("ShortName"))
            {
                EvbeRix.App.LoginInfo.ShortName = Application.Current.Properties["ShortName"].ToString();
                // ShortName is the subdomain of both URLs; BaseImageUrl also repeats it in the
                // path between AIMG and customers.
                FlexiUrl = "https://" + EvbeRix.App.LoginInfo.ShortName + ".bankhub.example/";
                BaseImageUrl = "https://" + EvbeRix.App.LoginInfo.ShortName + ".bankhub.example/AIMG/" + EvbeRix.App.LoginInfo.ShortName + "/customers/";

                // The stored Logo is a relative path that is made absolute on the ShortName host;
                // it is read only when a ShortName is stored.
                if (Application.Current.Properties.ContainsKey("Logo") && Application.Current.Properties["Logo"] != null)
                {
                    EvbeRix.App.LoginInfo.Logo = Application.Current.Properties["Logo"].ToString();
                    EvbeRix.App.LoginInfo.Logo =  "https://" + EvbeRix.App.LoginInfo.ShortName + ".bankhub.example/" +  EvbeRix.App.LoginInfo.Logo;
                    
                }

            }



            // A missing key, a null value or any text other than exactly "True" shows onboarding;
            // a stored bool true also matches, since its ToString gives "True".
            if (!Application.Current.Properties.ContainsKey("Walk"))
            {
                MainPage = new NavigationPage(new OnBoardingAnimationPage());
            }
            else
            {
                if (Application.Current.Properties["Walk"] == null || (!Application.Current.Properties["Walk"].ToString().Equals("True")))
                {
                    MainPage = new NavigationPage(new OnBoardingAnimationPage());
                }
                else
                {
                    MainPage = new NavigationPage(new TabbedForm());
                }
            }

        }

        protected override void OnStart()
        {

           
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }
    }
}
