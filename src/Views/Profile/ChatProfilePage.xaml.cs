/*
 * Xamarin.Forms page whose layout comes from compiled XAML, kept whole by the linker, with no
 * logic of its own.
 */
using EvbeRix.ViewModels.Profile;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace EvbeRix.Views.Profile
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatProfilePage : ContentPage
    {
        public ChatProfilePage()
        {
            // Builds the controls declared in the XAML, so named elements can be used only after
            // this call.
            InitializeComponent();
        }
    }
}
