// Stands in for Xamarin.CommunityToolkit's ShadowEffect: the shadow's colour, opacity and offset as
// attached properties. A text screen draws no shadows.
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Effects
{
    /// <summary>
    /// Only Color, Opacity and OffsetY exist here. The toolkit's ShadowEffect also has Radius and
    /// OffsetX attached properties.
    /// </summary>
    public class ShadowEffect : RoutingEffect
    {
        public static readonly BindableProperty ColorProperty =
            BindableProperty.CreateAttached("Color", typeof(Color), typeof(ShadowEffect), Color.Default);

        public static readonly BindableProperty OpacityProperty =
            BindableProperty.CreateAttached("Opacity", typeof(double), typeof(ShadowEffect), 1d);

        public static readonly BindableProperty OffsetYProperty =
            BindableProperty.CreateAttached("OffsetY", typeof(double), typeof(ShadowEffect), 0d);

        public ShadowEffect()
            : base("Xamarin.CommunityToolkit.ShadowEffect")
        {
        }

        public static Color GetColor(BindableObject b) => (Color)b.GetValue(ColorProperty);

        public static void SetColor(BindableObject b, Color value) => b.SetValue(ColorProperty, value);

        public static double GetOpacity(BindableObject b) => (double)b.GetValue(OpacityProperty);

        public static void SetOpacity(BindableObject b, double value) => b.SetValue(OpacityProperty, value);

        public static double GetOffsetY(BindableObject b) => (double)b.GetValue(OffsetYProperty);

        public static void SetOffsetY(BindableObject b, double value) => b.SetValue(OffsetYProperty, value);
    }
}
