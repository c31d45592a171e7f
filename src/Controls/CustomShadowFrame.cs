using Xamarin.Forms;

namespace EvbeRix.Controls
{
    /// <summary>
    /// A card; a platform renderer may draw its shadow.
    /// </summary>
    public class CustomShadowFrame : Frame
    {
    }
}
