using EvbeRix.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvbeRix.Views
{
    /// <summary>
    /// One investment from the login payload.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewInvest : ContentPage
    {
        public ViewInvest(LoanInfo investment)
        {
            InitializeComponent();
            BindingContext = investment;
        }
    }
}
