// Stands in for Xamarin.CommunityToolkit's animation types for AnimationBehavior: each runs through
// Forms' own animation API (ScaleTo, FadeTo) and brings the view back afterwards.
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Behaviors
{
    public abstract class AnimationBase : BindableObject
    {
        public static readonly BindableProperty DurationProperty =
            BindableProperty.Create(nameof(Duration), typeof(uint), typeof(AnimationBase), 250u);

        public uint Duration
        {
            get => (uint)GetValue(DurationProperty);
            set => SetValue(DurationProperty, value);
        }

        public abstract Task Animate(View view);
    }

    // Grows the view to Scale and back.
    public class ScaleAnimation : AnimationBase
    {
        public static readonly BindableProperty ScaleProperty =
            BindableProperty.Create(nameof(Scale), typeof(double), typeof(ScaleAnimation), 1.2);

        public double Scale
        {
            get => (double)GetValue(ScaleProperty);
            set => SetValue(ScaleProperty, value);
        }

        public override async Task Animate(View view)
        {
            await view.ScaleTo(Scale, Duration);
            await view.ScaleTo(1, Duration);
        }
    }

    // Fades the view to Fade and back.
    public class FadeAnimation : AnimationBase
    {
        public static readonly BindableProperty FadeProperty =
            BindableProperty.Create(nameof(Fade), typeof(double), typeof(FadeAnimation), 0.3);

        public double Fade
        {
            get => (double)GetValue(FadeProperty);
            set => SetValue(FadeProperty, value);
        }

        public override async Task Animate(View view)
        {
            var opacity = view.Opacity;
            await view.FadeTo(Fade, Duration);
            await view.FadeTo(opacity, Duration);
        }
    }
}
