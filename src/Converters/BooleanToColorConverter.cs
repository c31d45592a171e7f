using System;
using System.Globalization;
using Xamarin.Forms;

namespace EvbeRix.Converters
{
    /// <summary>
    /// Parameter "3": a focused entry's border takes the primary colour, an unfocused one none.
    /// Parameter "5": a credit or active value is green, a debit or inactive one red.
    /// </summary>
    public class BooleanToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var isTrue = value is bool b && b;
            if ((parameter as string) == "3")
                return isTrue ? (Color)Application.Current.Resources["PrimaryColor"] : Color.Transparent;
            return isTrue ? Color.ForestGreen : Color.Red;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
