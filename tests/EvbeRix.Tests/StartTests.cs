/*
 * Checks the first-run walkthrough and a start without network access.
 */
using System;
using System.Diagnostics;
using System.IO;
using EvbeRix.Views.Forms;
using EvbeRix.Views.Onboarding;
using Xunit;

namespace EvbeRix.Tests
{
    public class StartTests : PhoneTest
    {
        [Fact]
        public void The_walkthrough_ends_on_the_sign_in_screen_which_the_next_start_opens_directly()
        {
            var folder = NewFolder();
            var phone = Start(folder);
            // An empty folder has no Walk property, so the app opens the onboarding animation.
            Assert.True(Opens<OnBoardingAnimationPage>(phone));
            phone.Tap("NEXT");
            phone.Tap("NEXT");
            phone.Tap("GET STARTED");
            Assert.True(Opens<TabbedForm>(phone));
            // Finishing the walkthrough stores Walk as "True", so a later start on that folder
            // shows only the sign-in form.
            Assert.Equal("True", phone.Run(() => phone.App.Properties["Walk"]));
            phone.Stop();

            var next = Start(folder);
            Assert.IsType<TabbedForm>(Assert.Single(next.Screens));
        }

        [Fact]
        public void Without_a_network_the_app_warns_and_goes_on_to_its_first_screen()
        {
            // unshare -n runs the app in a network namespace with no outside connection;
            // PHONE_DATA points it at a fresh folder.
            var start = new ProcessStartInfo("unshare", "-n dotnet " + Path.Combine(AppContext.BaseDirectory, "Phone.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            start.Environment["PHONE_DATA"] = NewFolder();
            using var process = Process.Start(start);
            // Output is read to the end before WaitForExit so a full output pipe cannot block the
            // process.
            process.StandardInput.Close();
            var output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();

            // The first screen and the alert must both appear, so the warning does not stop
            // start-up.
            Assert.Contains("screen: OnBoardingAnimationPage \"Welcome\"", output);
            Assert.Contains("alert: Notification: Please check your internet connection! [OK]", output);
        }
    }
}
