using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvbeRix.Views.Styles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetupStyles : ResourceDictionary
    {
        public SetupStyles()
        {
            // Loads the compiled XAML styles; without it the dictionary stays empty.
            InitializeComponent();
        }
    }
}
