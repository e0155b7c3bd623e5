// Stands in for Xamarin.CommunityToolkit's behaviour base: a Forms behaviour does not inherit its
// view's BindingContext, so this one follows it (the app binds the behaviours' commands).
using System;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Behaviors
{
    public abstract class BaseBehavior<TView> : Behavior<TView> where TView : VisualElement
    {
        protected TView View { get; private set; }

        protected override void OnAttachedTo(TView bindable)
        {
            base.OnAttachedTo(bindable);
            View = bindable;
            bindable.BindingContextChanged += OnViewBindingContextChanged;
            BindingContext = bindable.BindingContext;
        }

        protected override void OnDetachingFrom(TView bindable)
        {
            bindable.BindingContextChanged -= OnViewBindingContextChanged;
            BindingContext = null;
            View = null;
            base.OnDetachingFrom(bindable);
        }

        void OnViewBindingContextChanged(object sender, EventArgs e) => BindingContext = View?.BindingContext;
    }
}
