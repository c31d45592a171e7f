/*
 * An attached Margin property whose change handler sets the view's actual Margin, so one logical
 * margin can serve both left-to-right and right-to-left layouts.
 */
using Xamarin.Forms;

namespace EvbeRix.Helpers
{
    public static class RTLHelper
    {
        /// <summary>
        /// Sets the view's Margin, with left and right swapped when the device's flow is right to
        /// left.
        /// </summary>
        public static readonly BindableProperty MarginProperty = BindableProperty.CreateAttached(
            "Margin", typeof(Thickness), typeof(RTLHelper), default(Thickness), propertyChanged: OnMarginChanged);

        public static Thickness GetMargin(BindableObject view)
        {
            return (Thickness)view.GetValue(MarginProperty);
        }

        public static void SetMargin(BindableObject view, Thickness value)
        {
            view.SetValue(MarginProperty, value);
        }

        /// <summary>
        /// Runs only when the attached value changes, and the target must be a View because the
        /// result is written to View.Margin.
        /// </summary>
        static void OnMarginChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var margin = (Thickness)newValue;
            // Example: on a right-to-left device, Thickness(4, 0, 12, 0) becomes Thickness(12, 0,
            // 4, 0).
            if (Device.FlowDirection == FlowDirection.RightToLeft)
                margin = new Thickness(margin.Right, margin.Top, margin.Left, margin.Bottom);
            ((View)bindable).Margin = margin;
        }
    }
}
