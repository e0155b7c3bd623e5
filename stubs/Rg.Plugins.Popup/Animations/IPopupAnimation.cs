// Stands in for Rg.Plugins.Popup's popup animation contract (the type of PopupPage.Animation).
using Rg.Plugins.Popup.Enums;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Animations
{
    public interface IPopupAnimation
    {
        uint DurationIn { get; }
        uint DurationOut { get; }
        Easing EasingIn { get; }
        Easing EasingOut { get; }
        bool HasBackgroundAnimation { get; }
        MoveAnimationOptions PositionIn { get; }
        MoveAnimationOptions PositionOut { get; }
    }
}
