/*
 * Defines a resource dictionary filled from compiled XAML, registered under its resource id, with
 * all members kept by the linker.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

[assembly: XamlResourceId("EvbeRix.Views.Styles.SetupStyles.xaml", "Views/Styles/SetupStyles.xaml", typeof(EvbeRix.Views.Styles.SetupStyles))]

namespace EvbeRix.Views.Styles
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetupStyles : ResourceDictionary
    {
        public SetupStyles()
        {
            // Loads the XAML entries into the dictionary; without this call it stays empty.
            InitializeComponent();
        }
    }
}
