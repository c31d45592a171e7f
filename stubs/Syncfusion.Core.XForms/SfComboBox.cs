// Stand-in for Syncfusion's combo box (Syncfusion.Core.XForms), which no registry serves here: the
// properties that a style sets on it.
using Xamarin.Forms;

namespace Syncfusion.XForms.ComboBox
{
    public class SfComboBox : View
    {
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create("FontFamily", typeof(string), typeof(SfComboBox));
        public static readonly BindableProperty TextSizeProperty = BindableProperty.Create("TextSize", typeof(double), typeof(SfComboBox), 14d);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create("TextColor", typeof(Color), typeof(SfComboBox), Color.Default);
        public static readonly BindableProperty ShowBorderProperty = BindableProperty.Create("ShowBorder", typeof(bool), typeof(SfComboBox), true);
        public static readonly BindableProperty WatermarkColorProperty = BindableProperty.Create("WatermarkColor", typeof(Color), typeof(SfComboBox), Color.Default);
    }
}
