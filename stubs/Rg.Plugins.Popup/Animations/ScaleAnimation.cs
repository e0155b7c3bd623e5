// Stands in for Rg.Plugins.Popup's ScaleAnimation: a MoveAnimation that also grows from ScaleIn and shrinks to ScaleOut.
namespace Rg.Plugins.Popup.Animations
{
    public class ScaleAnimation : MoveAnimation
    {
        public double ScaleIn { get; set; }
        public double ScaleOut { get; set; }
    }
}
