/*
 * Registers colors, icon glyph strings and control styles under string keys. Font setters are
 * resolved at once through FindStaticResource, while Gray and Primary keys stay DynamicResource
 * references that are resolved when a style is applied.
 */
using System.Collections.Generic;
using EvbeRix.Controls;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.ComboBox;
using Syncfusion.XForms.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace EvbeRix.Views.Styles
{
    public partial class SetupStyles : ResourceDictionary
    {
        private void InitializeComponent()
        {
            Color entryPlaceholderColor = Color.FromHex("#A0FFFFFF");
            Color borderBackgroundColor = Color.FromHex("#20FFFFFF");
            Color gradientStartColor = Color.FromHex("#012E8B");
            Color gradientEndColor = Color.FromHex("#3F0041");
            Color gradientStart = Color.FromHex("#713D74");
            Color gradientEnd = Color.FromHex("#221E60");

            Add("EntryPlaceholderColor", entryPlaceholderColor);
            Add("BorderBackgroundColor", borderBackgroundColor);
            Add("GradientStartColor", gradientStartColor);
            Add("GradientEndColor", gradientEndColor);
            Add("GradientStart", gradientStart);
            Add("GradientEnd", gradientEnd);
            Add("TwitterBlue", Color.FromHex("#55ACEE"));
            Add("Red", Color.FromHex("#DC4E41"));
            Add("FacebookBlue", Color.FromHex("#4267B2"));
            Add("LightGreen", Color.FromHex("#35C659"));
            Add("FacebookLogin", Color.FromHex("#3B5998"));

            Add("DropDownButtonIcon", "\uE70B");
            Add("AvatarIcon", "\uE723");
            Add("FaceBook", "\uE70F");
            Add("Google", "\uE74D");
            Add("Twitter", "\uE749");

            var loginBackground = new OnPlatform<ImageSource>
            {
                Android = ImageSource.FromFile("LoginBackground.png"),
                WinPhone = ImageSource.FromFile("LoginBackground.png")
            };
            var contentPageStyle = new Style(typeof(ContentPage))
            {
                Setters =
                {
                    new Setter { Property = Page.BackgroundImageSourceProperty, Value = loginBackground }
                }
            };
            Add("ContentPageStyle", contentPageStyle);

            var labelStyle = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("Gray-White") },
                    new Setter { Property = Label.FontSizeProperty, Value = 14d },
                    new Setter { Property = Label.LineHeightProperty, Value = 1.25 }
                }
            };
            Add("LabelStyle", labelStyle);

            var entryStyle = new Style(typeof(BorderlessEntry))
            {
                Setters =
                {
                    new Setter { Property = Entry.PlaceholderColorProperty, Value = entryPlaceholderColor },
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent },
                    new Setter { Property = Entry.TextColorProperty, Value = new DynamicResource("Gray-White") },
                    new Setter { Property = Entry.FontSizeProperty, Value = 16d },
                    new Setter { Property = View.MarginProperty, Value = new Thickness(15d, 0d) },
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = 40d },
                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand },
                    new Setter { Property = Entry.ReturnTypeProperty, Value = ReturnType.Done }
                }
            };
            Add("EntryStyle", entryStyle);

            var primaryStop = new SfGradientStop { Offset = 0d };
            ((IDynamicResourceHandler)primaryStop).SetDynamicResource(SfGradientStop.ColorProperty, "PrimaryColor");
            var primaryGradientStop = new SfGradientStop { Offset = 1d };
            ((IDynamicResourceHandler)primaryGradientStop).SetDynamicResource(SfGradientStop.ColorProperty, "PrimaryGradient");
            var buttonBrush = new SfLinearGradientBrush();
            buttonBrush.GradientStops.Add(primaryStop);
            buttonBrush.GradientStops.Add(primaryGradientStop);

            var buttonStyle = new Style(typeof(SfButton))
            {
                Setters =
                {
                    new Setter { Property = SfButton.BackgroundGradientProperty, Value = buttonBrush },
                    new Setter { Property = SfButton.TextColorProperty, Value = new DynamicResource("Gray-White") },
                    new Setter { Property = SfButton.FontFamilyProperty, Value = FindStaticResource("Montserrat-SemiBold") },
                    new Setter { Property = SfButton.BorderWidthProperty, Value = 0d },
                    new Setter { Property = SfButton.FontSizeProperty, Value = 16d },
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = 40d },
                    new Setter { Property = SfBorder.CornerRadiusProperty, Value = new Thickness(20d) },
                    new Setter { Property = SfButton.VerticalTextAlignmentProperty, Value = TextAlignment.Center }
                }
            };
            Add("SfButtonStyle", buttonStyle);

            var flatButtonStyle = new Style(typeof(SfButton))
            {
                Setters =
                {
                    new Setter { Property = SfButton.BackgroundColorProperty, Value = Color.Transparent },
                    new Setter { Property = SfButton.TextColorProperty, Value = new DynamicResource("PrimaryColor") },
                    new Setter { Property = SfButton.FontFamilyProperty, Value = FindStaticResource("Montserrat-SemiBold") },
                    new Setter { Property = SfButton.FontSizeProperty, Value = 14d },
                    new Setter { Property = SfButton.VerticalTextAlignmentProperty, Value = TextAlignment.Center }
                }
            };
            Add("SfFlatButtonStyle", flatButtonStyle);

            var borderStyle = new Style(typeof(SfBorder))
            {
                Setters =
                {
                    new Setter { Property = SfBorder.BackgroundColorProperty, Value = borderBackgroundColor },
                    new Setter { Property = SfBorder.BorderColorProperty, Value = Color.Transparent },
                    new Setter { Property = SfBorder.CornerRadiusProperty, Value = new Thickness(20d) },
                    new Setter { Property = SfBorder.BorderWidthProperty, Value = 1d }
                }
            };
            Add("SfBorderStyle", borderStyle);

            var gradientViewBrush = new SfLinearGradientBrush
            {
                StartPoint = new Point(0d, 0d),
                EndPoint = new Point(1d, 1d)
            };
            gradientViewBrush.GradientStops.Add(new SfGradientStop { Offset = 0d, Color = gradientEndColor });
            gradientViewBrush.GradientStops.Add(new SfGradientStop { Offset = 1d, Color = gradientStartColor });

            var gradientViewStyle = new Style(typeof(SfGradientView))
            {
                Setters =
                {
                    new Setter { Property = VisualElement.OpacityProperty, Value = 0.82 },
                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                    new Setter { Property = SfGradientView.BackgroundBrushProperty, Value = gradientViewBrush }
                }
            };
            Add("SfGradientViewStyle", gradientViewStyle);

            var gradientBrush = new SfLinearGradientBrush
            {
                StartPoint = new Point(0d, 0d),
                EndPoint = new Point(1d, 1d)
            };
            gradientBrush.GradientStops.Add(new SfGradientStop { Offset = 0d, Color = gradientStart });
            gradientBrush.GradientStops.Add(new SfGradientStop { Offset = 1d, Color = gradientEnd });

            var gradientStyle = new Style(typeof(SfGradientView))
            {
                Setters =
                {
                    new Setter { Property = VisualElement.OpacityProperty, Value = 1d },
                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                    new Setter { Property = SfGradientView.BackgroundBrushProperty, Value = gradientBrush }
                }
            };
            Add("SfGradientStyle", gradientStyle);

            var headerLabelStyle = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = FindStaticResource("Montserrat-Bold") },
                    new Setter { Property = Label.FontSizeProperty, Value = 14d },
                    new Setter { Property = Label.LineHeightProperty, Value = 1.5 },
                    new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("Gray-900") }
                }
            };
            Add("HeaderLabelStyle", headerLabelStyle);

            var formBorderStyle = new Style(typeof(SfBorder))
            {
                Setters =
                {
                    new Setter { Property = SfBorder.BorderColorProperty, Value = new DynamicResource("Gray-300") },
                    new Setter { Property = SfBorder.CornerRadiusProperty, Value = new Thickness(4d) },
                    new Setter { Property = Layout.PaddingProperty, Value = new Thickness(12d, 8d) },
                    new Setter { Property = View.MarginProperty, Value = new Thickness(0d, 8d) },
                    new Setter { Property = SfBorder.BackgroundColorProperty, Value = new DynamicResource("Gray-White") }
                }
            };
            Add("FormBorderStyle", formBorderStyle);

            var businessFormBorderStyle = new Style(typeof(SfBorder))
            {
                Setters =
                {
                    new Setter { Property = SfBorder.BorderColorProperty, Value = new DynamicResource("Gray-300") },
                    new Setter { Property = SfBorder.CornerRadiusProperty, Value = new Thickness(4d) },
                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand },
                    new Setter { Property = SfBorder.BackgroundColorProperty, Value = new DynamicResource("Gray-White") }
                }
            };
            Add("BusinessFormBorderStyle", businessFormBorderStyle);

            var entryTextStyle = new Style(typeof(BorderlessEntry))
            {
                Setters =
                {
                    new Setter { Property = Entry.FontFamilyProperty, Value = FindStaticResource("Montserrat-Regular") },
                    new Setter { Property = Entry.FontSizeProperty, Value = 16d },
                    new Setter { Property = Entry.TextColorProperty, Value = new DynamicResource("Gray-900") },
                    new Setter { Property = Entry.PlaceholderColorProperty, Value = new DynamicResource("Gray-700") }
                }
            };
            Add("EntryTextStyle", entryTextStyle);

            var datePickerStyle = new Style(typeof(DatePicker))
            {
                Setters =
                {
                    new Setter { Property = DatePicker.FontFamilyProperty, Value = FindStaticResource("Montserrat-Regular") },
                    new Setter { Property = DatePicker.FontSizeProperty, Value = 16d },
                    new Setter { Property = DatePicker.TextColorProperty, Value = new DynamicResource("Gray-700") }
                }
            };
            Add("DatePickerStyle", datePickerStyle);

            var comboBoxStyle = new Style(typeof(SfComboBox))
            {
                Setters =
                {
                    new Setter { Property = SfComboBox.FontFamilyProperty, Value = FindStaticResource("Montserrat-Regular") },
                    new Setter { Property = SfComboBox.TextSizeProperty, Value = 16d },
                    new Setter { Property = SfComboBox.TextColorProperty, Value = new DynamicResource("Gray-700") },
                    new Setter { Property = SfComboBox.ShowBorderProperty, Value = false },
                    new Setter { Property = SfComboBox.WatermarkColorProperty, Value = new DynamicResource("Gray-700") },
                    new Setter { Property = View.MarginProperty, Value = new Thickness(8d, 3d, 0d, -3d) },
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = 40d }
                }
            };
            Add("ComboBoxStyle", comboBoxStyle);

            var entryTextBoxStyle = new Style(typeof(BorderlessEntry))
            {
                Setters =
                {
                    new Setter { Property = Entry.FontFamilyProperty, Value = FindStaticResource("Montserrat-Regular") },
                    new Setter { Property = Entry.FontSizeProperty, Value = 16d },
                    new Setter { Property = Entry.TextColorProperty, Value = new DynamicResource("Gray-900") },
                    new Setter { Property = Entry.PlaceholderColorProperty, Value = new DynamicResource("Gray-700") },
                    new Setter { Property = View.MarginProperty, Value = new Thickness(12d, 0d) },
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = 40d }
                }
            };
            Add("EntryTextBoxStyle", entryTextBoxStyle);

            var socialIconButtonStyle = new Style(typeof(SfButton))
            {
                Setters =
                {
                    new Setter { Property = SfButton.FontSizeProperty, Value = 18d },
                    new Setter { Property = SfBorder.CornerRadiusProperty, Value = new Thickness(22d) },
                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center },
                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center },
                    new Setter { Property = SfButton.VerticalTextAlignmentProperty, Value = TextAlignment.Center },
                    new Setter { Property = SfButton.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
                    new Setter { Property = SfButton.FontFamilyProperty, Value = FindStaticResource("FontIcons") },
                    new Setter { Property = SfButton.TextColorProperty, Value = new DynamicResource("Gray-White") }
                }
            };
            Add("SocialIconButtonStyle", socialIconButtonStyle);
        }

        private object FindStaticResource(string key)
        {
            // Checks this dictionary first, then the application resources. A missing key throws,
            // so the font keys must already exist before InitializeComponent reaches them.
            if (TryGetValue(key, out object value))
                return value;
            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
