/*
 * XAML-compiled Shell that is its own binding context, so its XAML bindings reach its members.
 */
using EvbeRix.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvbeRix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppShell : Xamarin.Forms.Shell
    {
        public AppShell()
        {
            InitializeComponent();

            BindingContext = this;
        }
    }
}
