/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvbeRix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Shares : ContentPage
    {
        public Shares()
        {
            // Builds the XAML-defined content; named elements are usable only after this call.
            InitializeComponent();
        }
    }
}
