using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvbeRix.Views
{
    /// <summary>
    /// MainPage's detail after sign-in: the dashboard, accounts, transactions and profile tabs.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeTab : TabbedPage
    {
        public HomeTab()
        {
            InitializeComponent();
        }
    }
}
