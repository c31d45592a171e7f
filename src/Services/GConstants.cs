using System;
using EvbeRix.Views;
using EvbeRix.Views.Forms;
using Xamarin.Forms;

namespace EvbeRix.Services
{
    /// <summary>
    /// The idle-session countdown: started at sign-in, restarted by using the menu; when it ends
    /// while the session is open, the app goes back to the sign-in screen.
    /// </summary>
    public static class GConstants
    {
        /// <summary>
        /// Seconds that a session may stay idle.
        /// </summary>
        public static int SessionTimeout = 300;

        static int count;
        static int countdown;

        public static void countdowntimer()
        {
            count = SessionTimeout;
            // A countdown started before this one stops at its next tick, so one runs at a time.
            var current = ++countdown;
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                if (current != countdown)
                    return false;
                if (--count > 0)
                    return true;
                if (Application.Current.MainPage is MainPage)
                    Application.Current.MainPage = new NavigationPage(new TabbedForm());
                return false;
            });
        }

        public static void resetCount()
        {
            count = SessionTimeout;
        }
    }
}
