using EvbeRix.ViewModels;
using Xamarin.Forms;

namespace EvbeRix.Views
{
    /// <summary>
    /// The parts a XAML file would have generated for the page that Dashboard.Layout builds in
    /// code.
    /// </summary>
    public partial class Dashboard : ContentPage
    {
        private DashboardViewModel DashboardViewModel;
        private StackLayout loansList;
        private StackLayout investList;

        /// <summary>
        /// Loads a loan card: the page's own LoadDataTemplate builds it.
        /// </summary>
        private sealed class LoanCardLoader
        {
            internal object[] parentValues;
            internal Dashboard root;

            internal object LoadDataTemplate()
            {
                return root.LoadDataTemplate();
            }
        }

        /// <summary>
        /// Loads an investment card; the card itself is built in Dashboard.InvestmentCard.
        /// </summary>
        private sealed partial class InvestmentCardLoader
        {
            internal object[] parentValues;
            internal Dashboard root;
        }
    }
}
