using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvbeRix.Views
{
    /// <summary>
    /// Activates the app for an institution with the code the bank sent to the customer.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppSetupPage : ContentPage
    {
        public AppSetupPage()
        {
            InitializeComponent();
        }
    }
}
