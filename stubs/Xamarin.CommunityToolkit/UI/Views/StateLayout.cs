// Stands in for Xamarin.CommunityToolkit's StateLayout. Its attached properties work on any
// Layout<View> (StackLayout, Grid); the app also writes <xct:StateLayout> as an element, so the class
// is a StackLayout whose StateViews are its XAML children. When CurrentState changes the layout shows
// the StateView whose StateKey is that state, or its own original children for None (or for a state
// without a StateView).
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    [ContentProperty(nameof(StateViews))]
    public class StateLayout : StackLayout
    {
        public static readonly BindableProperty CurrentStateProperty =
            BindableProperty.CreateAttached("CurrentState", typeof(LayoutState), typeof(StateLayout), LayoutState.None,
                propertyChanged: (b, o, n) => OnCurrentStateChanged(b));

        public static readonly BindableProperty AnimateStateChangesProperty =
            BindableProperty.CreateAttached("AnimateStateChanges", typeof(bool), typeof(StateLayout), true);

        public static readonly BindableProperty StateViewsProperty =
            BindableProperty.CreateAttached("StateViews", typeof(IList<StateView>), typeof(StateLayout), null,
                defaultValueCreator: b => new List<StateView>());

        static readonly BindableProperty SwitcherProperty =
            BindableProperty.CreateAttached("Switcher", typeof(Switcher), typeof(StateLayout), null);

        public static LayoutState GetCurrentState(BindableObject b) => (LayoutState)b.GetValue(CurrentStateProperty);

        public static void SetCurrentState(BindableObject b, LayoutState value) => b.SetValue(CurrentStateProperty, value);

        public static bool GetAnimateStateChanges(BindableObject b) => (bool)b.GetValue(AnimateStateChangesProperty);

        public static void SetAnimateStateChanges(BindableObject b, bool value) => b.SetValue(AnimateStateChangesProperty, value);

        public static IList<StateView> GetStateViews(BindableObject b) => (IList<StateView>)b.GetValue(StateViewsProperty);

        public LayoutState CurrentState
        {
            get => GetCurrentState(this);
            set => SetCurrentState(this, value);
        }

        public bool AnimateStateChanges
        {
            get => GetAnimateStateChanges(this);
            set => SetAnimateStateChanges(this, value);
        }

        public IList<StateView> StateViews => GetStateViews(this);

        static void OnCurrentStateChanged(BindableObject b)
        {
            if (!(b is Layout<View> layout))
                return;
            var switcher = (Switcher)layout.GetValue(SwitcherProperty);
            if (switcher == null)
            {
                switcher = new Switcher(layout);
                layout.SetValue(SwitcherProperty, switcher);
            }
            switcher.Show(GetCurrentState(layout));
        }

        // Swaps a layout's children between its own ones and one of its StateViews.
        class Switcher
        {
            readonly Layout<View> layout;
            List<View> originals = new List<View>();
            StateView shown;
            bool switching;

            public Switcher(Layout<View> layout)
            {
                this.layout = layout;
                layout.ChildAdded += OnChildAdded;
            }

            public void Show(LayoutState state)
            {
                var view = state == LayoutState.None ? null : GetStateViews(layout).FirstOrDefault(v => v.StateKey == state);
                if (view == shown)
                    return;
                if (shown == null)
                    originals = layout.Children.ToList();

                switching = true;
                layout.Children.Clear();
                if (view != null)
                {
                    if (layout is Grid grid)
                    {
                        Grid.SetRowSpan(view, System.Math.Max(1, grid.RowDefinitions.Count));
                        Grid.SetColumnSpan(view, System.Math.Max(1, grid.ColumnDefinitions.Count));
                    }
                    layout.Children.Add(view);
                }
                else
                {
                    foreach (var child in originals)
                        layout.Children.Add(child);
                }
                shown = view;
                switching = false;
            }

            // A child the page adds while a StateView is shown belongs to the layout's own children:
            // keep it for later and take it off the screen.
            void OnChildAdded(object sender, ElementEventArgs e)
            {
                if (switching || shown == null || !(e.Element is View child) || child == shown)
                    return;
                originals.Add(child);
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (shown != null)
                        layout.Children.Remove(child);
                });
            }
        }
    }
}
