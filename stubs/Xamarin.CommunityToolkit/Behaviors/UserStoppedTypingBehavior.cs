// Stands in for Xamarin.CommunityToolkit's UserStoppedTypingBehavior: each change of the text restarts
// a timer of StoppedTypingTimeThreshold ms; when it runs out, Command runs with the text.
using System;
using System.ComponentModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Behaviors
{
    public class UserStoppedTypingBehavior : BaseBehavior<InputView>
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(UserStoppedTypingBehavior), null);

        public static readonly BindableProperty StoppedTypingTimeThresholdProperty =
            BindableProperty.Create(nameof(StoppedTypingTimeThreshold), typeof(int), typeof(UserStoppedTypingBehavior), 1000);

        public static readonly BindableProperty ShouldDismissKeyboardAutomaticallyProperty =
            BindableProperty.Create(nameof(ShouldDismissKeyboardAutomatically), typeof(bool), typeof(UserStoppedTypingBehavior), false);

        int typing;

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public int StoppedTypingTimeThreshold
        {
            get => (int)GetValue(StoppedTypingTimeThresholdProperty);
            set => SetValue(StoppedTypingTimeThresholdProperty, value);
        }

        public bool ShouldDismissKeyboardAutomatically
        {
            get => (bool)GetValue(ShouldDismissKeyboardAutomaticallyProperty);
            set => SetValue(ShouldDismissKeyboardAutomaticallyProperty, value);
        }

        protected override void OnAttachedTo(InputView bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.PropertyChanged += OnViewPropertyChanged;
        }

        protected override void OnDetachingFrom(InputView bindable)
        {
            bindable.PropertyChanged -= OnViewPropertyChanged;
            typing++;
            base.OnDetachingFrom(bindable);
        }

        void OnViewPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != InputView.TextProperty.PropertyName)
                return;
            // Only the timer started by the latest change may fire.
            var current = ++typing;
            Device.StartTimer(TimeSpan.FromMilliseconds(StoppedTypingTimeThreshold), () =>
            {
                if (current == typing)
                    OnStoppedTyping();
                return false;
            });
        }

        void OnStoppedTyping()
        {
            var view = View;
            if (view == null)
                return;
            if (ShouldDismissKeyboardAutomatically)
                view.Unfocus();
            // Runs Command with the text alone. The toolkit's behaviour also has CommandParameter,
            // which is passed in place of the text when set, and MinimumLengthThreshold, which
            // skips the command for shorter text. This stub has neither.
            if (Command != null && Command.CanExecute(view.Text))
                Command.Execute(view.Text);
        }
    }
}
