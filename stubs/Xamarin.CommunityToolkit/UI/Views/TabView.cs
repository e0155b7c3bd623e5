// Stands in for Xamarin.CommunityToolkit's TabView: a strip of tab headers (labels; tapping one
// selects its tab) and the tab items' contents, of which only the selected one is visible.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    public enum TabStripPlacement
    {
        /// <summary>
        /// Only Top exists in this stub, while the toolkit's placement also has Bottom.
        /// </summary>
        Top
    }

    public class TabSelectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// NewPosition has no setter here and stays 0, and this TabView raises no SelectionChanged
        /// event. In the toolkit, that event delivers these args carrying both the new and the old
        /// position.
        /// </summary>
        public int NewPosition { get; }
    }

    [ContentProperty(nameof(TabItems))]
    public class TabView : ContentView
    {
        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(TabView), 0, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((TabView)b).ShowSelected());

        /// <summary>
        /// TabStripPlacement is stored but ignored: the strip is always placed above the content.
        /// </summary>
        public static readonly BindableProperty TabStripPlacementProperty =
            BindableProperty.Create(nameof(TabStripPlacement), typeof(TabStripPlacement), typeof(TabView), TabStripPlacement.Top);

        public static readonly BindableProperty TabStripBackgroundColorProperty =
            BindableProperty.Create(nameof(TabStripBackgroundColor), typeof(Color), typeof(TabView), Color.Default,
                propertyChanged: (b, o, n) => ((TabView)b).strip.BackgroundColor = (Color)n);

        public static readonly BindableProperty TabStripHeightProperty =
            BindableProperty.Create(nameof(TabStripHeight), typeof(double), typeof(TabView), 48d,
                propertyChanged: (b, o, n) => ((TabView)b).strip.HeightRequest = (double)n);

        /// <summary>
        /// The indicator color, height and width are stored, but nothing in this stub draws an
        /// indicator, unlike the toolkit, which draws a bar under the selected tab.
        /// </summary>
        public static readonly BindableProperty TabIndicatorColorProperty =
            BindableProperty.Create(nameof(TabIndicatorColor), typeof(Color), typeof(TabView), Color.Default);

        public static readonly BindableProperty TabIndicatorHeightProperty =
            BindableProperty.Create(nameof(TabIndicatorHeight), typeof(double), typeof(TabView), 2d);

        public static readonly BindableProperty TabIndicatorWidthProperty =
            BindableProperty.Create(nameof(TabIndicatorWidth), typeof(double), typeof(TabView), -1d);

        /// <summary>
        /// IsSwipeEnabled is stored but ignored: here tabs change only by tapping a header, while
        /// the toolkit also lets a swipe move between tabs when this is true.
        /// </summary>
        public static readonly BindableProperty IsSwipeEnabledProperty =
            BindableProperty.Create(nameof(IsSwipeEnabled), typeof(bool), typeof(TabView), true);

        readonly StackLayout strip = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0, HeightRequest = 48 };
        readonly Grid body = new Grid { VerticalOptions = LayoutOptions.FillAndExpand };
        readonly StackLayout root = new StackLayout { Spacing = 0 };

        public TabView()
        {
            TabItems.CollectionChanged += OnTabItemsChanged;
            root.Children.Add(strip);
            root.Children.Add(body);
            Content = root;
        }

        public ObservableCollection<TabViewItem> TabItems { get; } = new ObservableCollection<TabViewItem>();

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        public TabStripPlacement TabStripPlacement
        {
            get => (TabStripPlacement)GetValue(TabStripPlacementProperty);
            set => SetValue(TabStripPlacementProperty, value);
        }

        public Color TabStripBackgroundColor
        {
            get => (Color)GetValue(TabStripBackgroundColorProperty);
            set => SetValue(TabStripBackgroundColorProperty, value);
        }

        public double TabStripHeight
        {
            get => (double)GetValue(TabStripHeightProperty);
            set => SetValue(TabStripHeightProperty, value);
        }

        public Color TabIndicatorColor
        {
            get => (Color)GetValue(TabIndicatorColorProperty);
            set => SetValue(TabIndicatorColorProperty, value);
        }

        public double TabIndicatorHeight
        {
            get => (double)GetValue(TabIndicatorHeightProperty);
            set => SetValue(TabIndicatorHeightProperty, value);
        }

        public double TabIndicatorWidth
        {
            get => (double)GetValue(TabIndicatorWidthProperty);
            set => SetValue(TabIndicatorWidthProperty, value);
        }

        public bool IsSwipeEnabled
        {
            get => (bool)GetValue(IsSwipeEnabledProperty);
            set => SetValue(IsSwipeEnabledProperty, value);
        }

        void OnTabItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            strip.Children.Clear();
            body.Children.Clear();
            foreach (var item in TabItems)
            {
                var header = new Label { HorizontalOptions = LayoutOptions.FillAndExpand, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
                header.SetBinding(Label.TextProperty, new Binding(nameof(TabViewItem.Text), source: item));
                header.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => SelectedIndex = TabItems.IndexOf(item)) });
                item.Header = header;
                strip.Children.Add(header);
                body.Children.Add(item);
            }
            ShowSelected();
        }

        void ShowSelected()
        {
            for (int i = 0; i < TabItems.Count; i++)
                TabItems[i].IsSelected = i == SelectedIndex;
        }
    }

    // One tab: its header text and fonts (plain and selected) and its content.
    public class TabViewItem : ContentView
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(TabViewItem), null);

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(TabViewItem), Color.Default,
                propertyChanged: (b, o, n) => ((TabViewItem)b).UpdateHeader());

        public static readonly BindableProperty TextColorSelectedProperty =
            BindableProperty.Create(nameof(TextColorSelected), typeof(Color), typeof(TabViewItem), Color.Default,
                propertyChanged: (b, o, n) => ((TabViewItem)b).UpdateHeader());

        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(double), typeof(TabViewItem), 14d,
                propertyChanged: (b, o, n) => ((TabViewItem)b).UpdateHeader());

        public static readonly BindableProperty FontSizeSelectedProperty =
            BindableProperty.Create(nameof(FontSizeSelected), typeof(double), typeof(TabViewItem), 14d,
                propertyChanged: (b, o, n) => ((TabViewItem)b).UpdateHeader());

        public static readonly BindableProperty FontAttributesSelectedProperty =
            BindableProperty.Create(nameof(FontAttributesSelected), typeof(FontAttributes), typeof(TabViewItem), FontAttributes.None,
                propertyChanged: (b, o, n) => ((TabViewItem)b).UpdateHeader());

        public static readonly BindableProperty FontFamilySelectedProperty =
            BindableProperty.Create(nameof(FontFamilySelected), typeof(string), typeof(TabViewItem), null,
                propertyChanged: (b, o, n) => ((TabViewItem)b).UpdateHeader());

        public static readonly BindableProperty IsSelectedProperty =
            BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(TabViewItem), false,
                propertyChanged: (b, o, n) => ((TabViewItem)b).UpdateHeader());

        Label header;

        public TabViewItem()
        {
            IsVisible = false;
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public Color TextColorSelected
        {
            get => (Color)GetValue(TextColorSelectedProperty);
            set => SetValue(TextColorSelectedProperty, value);
        }

        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        public double FontSizeSelected
        {
            get => (double)GetValue(FontSizeSelectedProperty);
            set => SetValue(FontSizeSelectedProperty, value);
        }

        public FontAttributes FontAttributesSelected
        {
            get => (FontAttributes)GetValue(FontAttributesSelectedProperty);
            set => SetValue(FontAttributesSelectedProperty, value);
        }

        public string FontFamilySelected
        {
            get => (string)GetValue(FontFamilySelectedProperty);
            set => SetValue(FontFamilySelectedProperty, value);
        }

        public bool IsSelected
        {
            get => (bool)GetValue(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        // The header label the TabView made for this item in its tab strip.
        internal Label Header
        {
            get => header;
            set
            {
                header = value;
                UpdateHeader();
            }
        }

        void UpdateHeader()
        {
            IsVisible = IsSelected;
            if (header == null)
                return;
            header.TextColor = IsSelected ? TextColorSelected : TextColor;
            header.FontSize = IsSelected ? FontSizeSelected : FontSize;
            header.FontAttributes = IsSelected ? FontAttributesSelected : FontAttributes.None;
            header.FontFamily = IsSelected ? FontFamilySelected : null;
        }
    }
}
