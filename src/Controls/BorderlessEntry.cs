using Xamarin.Forms;

namespace EvbeRix.Controls
{
    /// <summary>
    /// An entry drawn without its own underline; the border around it is an SfBorder.
    /// </summary>
    public class BorderlessEntry : Entry
    {
    }
}
