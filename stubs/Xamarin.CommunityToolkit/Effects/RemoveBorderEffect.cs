// Stands in for Xamarin.CommunityToolkit's RemoveBorderEffect: takes the native border off an input
// view; a text screen draws no borders.
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Effects
{
    public class RemoveBorderEffect : RoutingEffect
    {
        public RemoveBorderEffect()
            : base("Xamarin.CommunityToolkit.RemoveBorderEffect")
        {
        }
    }
}
