// Stand-in for Syncfusion's gradient view and brushes (Syncfusion.Core.XForms), which no registry
// serves here: they hold the gradient that a renderer would paint.
using System.Collections.Generic;
using Xamarin.Forms;

namespace Syncfusion.XForms.Graphics
{
    /// <summary>
    /// Only BackgroundBrush is bindable on the view; the brush is plain, so editing its points or
    /// stops raises no change notice.
    /// </summary>
    public class SfGradientView : View
    {
        public static readonly BindableProperty BackgroundBrushProperty = BindableProperty.Create(nameof(BackgroundBrush), typeof(SfLinearGradientBrush), typeof(SfGradientView));

        public SfLinearGradientBrush BackgroundBrush
        {
            get { return (SfLinearGradientBrush)GetValue(BackgroundBrushProperty); }
            set { SetValue(BackgroundBrushProperty, value); }
        }
    }

    public class SfLinearGradientBrush
    {
        public Point StartPoint { get; set; }
        public Point EndPoint { get; set; } = new Point(1, 1);
        public List<SfGradientStop> GradientStops { get; } = new List<SfGradientStop>();
    }

    public class SfGradientStop : BindableObject
    {
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(SfGradientStop), Color.Default);

        public double Offset { get; set; }

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }
    }
}
