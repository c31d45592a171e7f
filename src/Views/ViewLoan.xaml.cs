using EvbeRix.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvbeRix.Views
{
    /// <summary>
    /// A loan and its schedule, as the bank's ViewSchedule answer gives them.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewLoan : ContentPage
    {
        public ViewLoan(LoanInfo loan)
        {
            InitializeComponent();
            BindingContext = loan;
        }
    }
}
