// Stands in for Xamarin.CommunityToolkit's IconTintColorEffect: the tint colour of an image (attached
// TintColor), applied by the IconTintColorEffectRouter effect. A text screen draws no images.
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Effects
{
    public static class IconTintColorEffect
    {
        public static readonly BindableProperty TintColorProperty =
            BindableProperty.CreateAttached("TintColor", typeof(Color), typeof(IconTintColorEffect), Color.Default);

        public static Color GetTintColor(BindableObject b) => (Color)b.GetValue(TintColorProperty);

        public static void SetTintColor(BindableObject b, Color value) => b.SetValue(TintColorProperty, value);
    }

    public class IconTintColorEffectRouter : RoutingEffect
    {
        public IconTintColorEffectRouter()
            : base("Xamarin.CommunityToolkit.IconTintColorEffect")
        {
        }
    }
}
