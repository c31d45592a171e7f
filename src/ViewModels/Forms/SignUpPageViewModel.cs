/*
 * Sign-up screen view model. It adds Name, Password and ConfirmPassword to the shared Email and
 * Username fields, and exposes LoginCommand and SignUpCommand for the page to bind.
 */
using Xamarin.Forms.Internals;
using Xamarin.Forms;

namespace EvbeRix.ViewModels.Forms
{
    [Preserve(AllMembers = true)]
    public class SignUpPageViewModel : LoginViewModel
    {
        string name;
        /// <summary>
        /// Separate from LoginPageViewModel's password. The two classes share only what
        /// LoginViewModel declares.
        /// </summary>
        string password;
        string confirmPassword;

        /// <summary>
        /// The commands are created at construction, so the bindings find them set when the page
        /// first reads them.
        /// </summary>
        public SignUpPageViewModel()
        {
            LoginCommand = new Command(LoginClicked);
            SignUpCommand = new Command(SignUpClicked);
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                if (name == value)
                    return;

                name = value;

                NotifyPropertyChanged();
            }
        }

        public string Password
        {
            get
            {
                return password;
            }
            set
            {
                // Skipping equal values keeps the two-way bindings of both password entries from
                // raising change events again.
                if (password == value)
                    return;

                password = value;

                NotifyPropertyChanged();
            }
        }

        public string ConfirmPassword
        {
            get
            {
                return confirmPassword;
            }
            set
            {
                if (confirmPassword == value)
                    return;

                confirmPassword = value;

                NotifyPropertyChanged();
            }
        }

        public Command LoginCommand { get; set; }
        public Command SignUpCommand { get; set; }

        void LoginClicked(object obj)
        {
        }

        void SignUpClicked(object obj)
        {
        }
    }
}
