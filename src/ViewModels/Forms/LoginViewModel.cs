/*
 * Holds the fields shared by the sign-in view models: Email, Username and an IsInvalidEmail flag.
 * Each property raises NotifyPropertyChanged only when its value actually changes, which keeps
 * bound entries from looping. Nothing in this class checks the email or sets the flag.
 * LoginPageViewModel reads Username for both its login and reset requests.
 */
using Xamarin.Forms.Internals;

namespace EvbeRix.ViewModels.Forms
{
    [Preserve(AllMembers = true)]
    public class LoginViewModel : BaseViewModel
    {
        string email;
        string username;
        bool isInvalidEmail;

        public string Email
        {
            get
            {
                return email;
            }

            set
            {
                if (email == value)
                    return;

                email = value;

                NotifyPropertyChanged();
            }
        }

        public string Username
        {
            get
            {
                return username;
            }
            set
            {
                if (username == value)
                    return;

                username = value;

                NotifyPropertyChanged();
            }
        }

        public bool IsInvalidEmail
        {
            get
            {
                return isInvalidEmail;
            }
            set
            {
                if (isInvalidEmail == value)
                    return;

                isInvalidEmail = value;

                NotifyPropertyChanged();
            }
        }

        public LoginViewModel()
        {
        }
    }
}
