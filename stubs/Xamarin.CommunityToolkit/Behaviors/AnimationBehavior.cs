// Stands in for Xamarin.CommunityToolkit's AnimationBehavior: runs AnimationType on the view when the
// view is tapped or AnimateCommand is executed. AnimateCommand is made by the behaviour and handed to
// the view model through a OneWayToSource binding (AnimateCommand="{Binding TriggerAnimationCommand}").
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Behaviors
{
    /// <summary>
    /// Runs AnimationType on the view when a tap recognizer added on attach fires or the default
    /// AnimateCommand executes; both do nothing while View or AnimationType is null.
    /// </summary>
    public class AnimationBehavior : BaseBehavior<View>
    {
        public static readonly BindableProperty AnimationTypeProperty =
            BindableProperty.Create(nameof(AnimationType), typeof(AnimationBase), typeof(AnimationBehavior), null);

        public static readonly BindableProperty AnimateCommandProperty =
            BindableProperty.Create(nameof(AnimateCommand), typeof(ICommand), typeof(AnimationBehavior), null, BindingMode.OneWayToSource,
                defaultValueCreator: b => new Command(async () => await ((AnimationBehavior)b).Animate()));

        TapGestureRecognizer tap;

        public AnimationBase AnimationType
        {
            get => (AnimationBase)GetValue(AnimationTypeProperty);
            set => SetValue(AnimationTypeProperty, value);
        }

        public ICommand AnimateCommand
        {
            get => (ICommand)GetValue(AnimateCommandProperty);
            set => SetValue(AnimateCommandProperty, value);
        }

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            tap = new TapGestureRecognizer { Command = new Command(async () => await Animate()) };
            bindable.GestureRecognizers.Add(tap);
        }

        protected override void OnDetachingFrom(View bindable)
        {
            bindable.GestureRecognizers.Remove(tap);
            tap = null;
            base.OnDetachingFrom(bindable);
        }

        Task Animate()
        {
            if (View == null || AnimationType == null)
                return Task.CompletedTask;
            return AnimationType.Animate(View);
        }
    }
}
