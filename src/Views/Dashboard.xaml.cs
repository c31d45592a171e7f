/*
 * Code-behind for a Xamarin.Forms page whose layout comes from compiled XAML.
 */
using EvbeRix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvbeRix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Dashboard : ContentPage
    {
        public Dashboard()
        {
            // Builds the XAML-declared controls; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
