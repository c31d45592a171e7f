using EvbeRix.Controls;
using Xamarin.Forms;

namespace EvbeRix.Views.Forms
{
    /// <summary>
    /// The sign-in screen: the login and reset-password tabs that TabbedForm.xaml.cs builds.
    /// </summary>
    public partial class TabbedForm : ContentPage
    {
        private BorderlessEntry UsernameEntry;
        private BorderlessEntry PasswordEntry;
        private Label SetupApp;
        private BorderlessEntry CustomerID;

        public TabbedForm()
        {
            InitializeComponent();
        }
    }
}
