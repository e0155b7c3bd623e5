// Stands in for Xamarin.CommunityToolkit's Popup: a view shown above the page (see
// Extensions.PopupExtensions.ShowPopupAsync); Dismiss closes it and hands its result to the caller.
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    [ContentProperty(nameof(Content))]
    public class Popup : VisualElement
    {
        public static readonly BindableProperty ContentProperty =
            BindableProperty.Create(nameof(Content), typeof(View), typeof(Popup), null,
                propertyChanged: (b, o, n) => ((Popup)b).OnContentChanged((View)o, (View)n));

        public static readonly BindableProperty SizeProperty =
            BindableProperty.Create(nameof(Size), typeof(Size), typeof(Popup), default(Size));

        readonly TaskCompletionSource<object> result = new TaskCompletionSource<object>();

        public View Content
        {
            get => (View)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        public Size Size
        {
            get => (Size)GetValue(SizeProperty);
            set => SetValue(SizeProperty, value);
        }

        // Completes with the value given to Dismiss.
        public Task<object> Result => result.Task;

        // Raised by Dismiss before Result completes.
        public event EventHandler<object> Dismissed;

        public void Dismiss(object result)
        {
            if (this.result.Task.IsCompleted)
                return;
            Dismissed?.Invoke(this, result);
            this.result.SetResult(result);
        }

        void OnContentChanged(View oldContent, View newContent)
        {
            if (oldContent != null)
                oldContent.Parent = null;
            if (newContent != null)
                newContent.Parent = this;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (Content != null)
                SetInheritedBindingContext(Content, BindingContext);
        }
    }
}
