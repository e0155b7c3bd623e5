// Stands in for what the Android platform draws and how it takes touches, as text: after each change the top page
// (or the popup over it, and any open dialog) is printed, one line per visible element, and the launcher's
// commands tap, type into and pick on the elements it shows. It also sends pages their appearing and
// disappearing as they come onto and leave the screen, as a platform does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using Android.OS;
using Xamarin.CommunityToolkit.Extensions;
using Rg.Plugins.Popup.Services;

namespace Xamarin.Forms.Platform.Android
{
    public static class Screen
    {
        /// <summary>One shown element: its line on the screen, what a command may call it, and what a tap does.</summary>
        sealed class Node
        {
            public Element Element;
            public string Line;
            public List<string> Keys = new List<string>();
            public Action Tap;
        }

        sealed class Row
        {
            public object Item;
            public View View;
        }

        static readonly ConditionalWeakTable<ItemsView, List<Row>> realized = new ConditionalWeakTable<ItemsView, List<Row>>();
        static readonly ConditionalWeakTable<View, ItemsView> rowOf = new ConditionalWeakTable<View, ItemsView>();
        static List<Page> shown = new List<Page>();
        static Application application;
        static string lastPrinted;
        static bool printedSinceCommand;

        internal static void Show(Application app)
        {
            application = app;
            Looper.MainLooper.Idle -= OnIdle;
            Looper.MainLooper.Idle += OnIdle;
            UpdateAppearing();
        }

        /// <summary>When the UI thread goes idle: pages come and go, and the screen is printed if it changed.</summary>
        static void OnIdle()
        {
            if (application == null)
                return;
            UpdateAppearing();
            var text = Render(out _);
            if (text != lastPrinted)
                Write(text);
        }

        /// <summary>A command begins: the screen is printed once more when it is done (see PrintAfterCommand).</summary>
        public static void BeginCommand()
        {
            printedSinceCommand = false;
        }

        /// <summary>Prints the screen as it is now (on the UI thread), unless it was printed so since the command.</summary>
        public static void PrintAfterCommand()
        {
            if (application == null)
            {
                Write("== (no app on screen) ==\n== end ==");
                return;
            }
            UpdateAppearing();
            var text = Render(out _);
            if (!printedSinceCommand || text != lastPrinted)
                Write(text);
        }

        static void Write(string text)
        {
            lastPrinted = text;
            printedSinceCommand = true;
            Console.WriteLine(text);
        }

        // The pages on screen, outermost first: the main page, and the current page of each container down to the one
        // shown.
        static void UpdateAppearing()
        {
            var chain = new List<Page>();
            var page = application.MainPage;
            while (page != null)
            {
                chain.Add(page);
                page = page is NavigationPage navigation ? navigation.CurrentPage
                    : page is Shell shell ? ShellPage(shell)
                    : null;
            }
            var gone = shown.Where(p => !chain.Contains(p)).Reverse().ToList();
            var come = chain.Where(p => !shown.Contains(p)).ToList();
            shown = chain;
            foreach (var p in chain)
                p.IsPlatformEnabled = true;
            foreach (var p in gone)
                p.SendDisappearing();
            foreach (var p in come)
                p.SendAppearing();
        }

        // The page the shell shows; a page given by a ContentTemplate is made when its content is first shown.
        static Page ShellPage(Shell shell)
        {
            var content = shell.CurrentItem?.CurrentItem?.CurrentItem;
            if (shell.CurrentPage == null && content != null)
                ((IShellContentController)content).GetOrCreateContent();
            return shell.CurrentPage;
        }

        static Page ShownPage => shown.LastOrDefault();

        // ---------------------------------------------------------------- drawing

        static string Render(out List<Node> touchable)
        {
            var nodes = new List<Node>();
            var page = ShownPage;
            var toolkitPopup = PopupExtensions.Shown.LastOrDefault();
            var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (page == null)
                nodes.Add(new Node { Line = "== (no page) ==" });
            else if (toolkitPopup != null)
            {
                nodes.Add(new Node { Line = "== popup " + toolkitPopup.GetType().Name + " over " + page.GetType().Name + " ==" });
                Walk(toolkitPopup, "", nodes);
            }
            else if (popup != null)
            {
                nodes.Add(new Node { Line = "== popup " + popup.GetType().Name + " over " + page.GetType().Name + " ==" });
                Walk(popup, "", nodes);
            }
            else
            {
                nodes.Add(new Node { Line = "== " + page.GetType().Name + (string.IsNullOrEmpty(page.Title) ? "" : " " + Quote(page.Title)) + " ==" });
                var tabs = AddTabs(nodes);
                Walk(page, "", nodes);
                // The tab bar is printed first but found last, so a page's own "Home" button comes before the Home tab.
                nodes.AddRange(tabs);
            }
            var dialog = Dialogs.Top;
            if (dialog != null)
            {
                nodes = nodes.Select(n => new Node { Line = n.Line }).ToList();
                nodes.Add(new Node { Line = "== alert" + (string.IsNullOrEmpty(dialog.Title) ? "" : " " + Quote(dialog.Title)) + " ==" });
                if (!string.IsNullOrEmpty(dialog.Message))
                    nodes.Add(new Node { Line = "label " + Quote(dialog.Message) });
                foreach (var button in dialog.Buttons)
                    nodes.Add(new Node { Line = "button " + Quote(button.Text), Keys = { Clean(button.Text) }, Tap = () => Dialogs.Close(dialog, button.Answer) });
            }
            if (VisualElementExtensions.SnackBar != null)
                nodes.Add(new Node { Line = "snackbar " + Quote(VisualElementExtensions.SnackBar) });
            nodes.Add(new Node { Line = "== end ==" });
            touchable = nodes;
            return string.Join("\n", nodes.Where(n => n.Line != null).Select(n => n.Line));
        }

        static List<Node> AddTabs(List<Node> nodes)
        {
            var line = new StringBuilder("tabs");
            var tabs = new List<Node>();
            foreach (var page in shown)
            {
                if (page is Shell shell && shell.CurrentItem != null)
                {
                    foreach (var section in shell.CurrentItem.Items.Where(s => s.IsVisible))
                    {
                        var s = section;
                        line.Append(s == shell.CurrentItem.CurrentItem ? " [" + Clean(s.Title) + "]" : " " + Clean(s.Title));
                        tabs.Add(new Node { Keys = { Clean(s.Title) }, Tap = () => ((IShellItemController)shell.CurrentItem).ProposeSection(s) });
                    }
                }
            }
            if (tabs.Count > 0)
                nodes.Add(new Node { Line = line.ToString() });
            return tabs;
        }

        static void Walk(Element element, string indent, List<Node> nodes)
        {
            if (element is VisualElement visual)
            {
                // A see-through picker laid over a label still takes the finger, as on the phone.
                if (!visual.IsVisible || visual.Opacity <= 0 && !(visual is Picker))
                    return;
                if (visual is Page)
                    visual.IsPlatformEnabled = true;
                Renderers.Ensure(visual);
            }
            var node = new Node { Element = element };
            AddName(node, element);
            switch (element)
            {
                case Label label:
                    var text = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
                    if (!string.IsNullOrWhiteSpace(text))
                        Add(nodes, node, indent + "label " + Quote(text), Clean(text));
                    // A tap may name one span of a formatted text, as a finger touches one word of it.
                    foreach (var span in label.FormattedText?.Spans ?? Enumerable.Empty<Span>())
                        if (!string.IsNullOrWhiteSpace(span.Text))
                            node.Keys.Add(Clean(span.Text));
                    return;
                case Button button:
                    var image = ImageName(button.ImageSource);
                    // A button whose look changes by triggers (e.g. a marked answer) shows its colour.
                    var colour = button.Triggers.Count > 0 ? " " + button.BackgroundColor.ToHex() : "";
                    Add(nodes, node, indent + "button " + Quote(button.Text ?? "") + (image == null ? "" : " " + image) + colour, Clean(button.Text), image);
                    return;
                case ImageButton imageButton:
                    Add(nodes, node, indent + "imagebutton " + ImageName(imageButton.Source), ImageName(imageButton.Source));
                    return;
                case Image img:
                    var name = ImageName(img.Source);
                    if (name != null)
                        Add(nodes, node, indent + "image " + name, name);
                    return;
                case Entry entry:
                    Add(nodes, node, indent + "entry " + Quote(entry.Placeholder ?? "") + " = " + Quote(entry.Text ?? ""), Clean(entry.Placeholder));
                    return;
                case Switch toggle:
                    node.Tap = () => toggle.IsToggled = !toggle.IsToggled;
                    Add(nodes, node, indent + "switch " + (toggle.IsToggled ? "on" : "off"), "switch");
                    return;
                case Picker picker:
                    var selected = picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "";
                    Add(nodes, node, indent + "picker " + Quote(picker.Title ?? "") + " = " + Quote(selected), Clean(picker.Title));
                    return;
                case ActivityIndicator busy:
                    if (busy.IsRunning)
                        Add(nodes, node, indent + "busy");
                    return;
                case Lottie.Forms.AnimationView animation:
                    Add(nodes, node, indent + "animation " + animation.Animation);
                    return;
                case Xamarin.CommunityToolkit.UI.Views.Popup toolkitPopup:
                    if (toolkitPopup.Content != null)
                        Walk(toolkitPopup.Content, indent, nodes);
                    return;
                case CarouselView carousel:
                    WalkCarousel(carousel, indent, nodes);
                    return;
                case ItemsView items:
                    WalkItems(items, indent, nodes);
                    return;
                case Page page when !(page is ContentPage):
                    return;
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
                Walk(child, indent, nodes);
        }

        static void WalkCarousel(CarouselView carousel, string indent, List<Node> nodes)
        {
            var rows = Realize(carousel);
            if (rows.Count == 0)
                return;
            int position = Math.Max(0, Math.Min(carousel.Position, rows.Count - 1));
            nodes.Add(new Node { Element = carousel, Line = indent + "carousel " + (position + 1) + "/" + rows.Count });
            Walk(rows[position].View, indent + "  ", nodes);
        }

        static void WalkItems(ItemsView items, string indent, List<Node> nodes)
        {
            var structured = items as StructuredItemsView;
            // As the phone's adapter does, the header, footer and empty view join the list and bind to its context.
            foreach (var part in new[] { structured?.Header, structured?.Footer, items.EmptyView }.OfType<View>().Where(v => v.Parent == null))
                items.AddLogicalChild(part);
            WalkHeader(structured?.Header, indent, nodes);
            var rows = Realize(items);
            if (rows.Count == 0)
                WalkHeader(items.EmptyView, indent, nodes);
            for (int i = 0; i < rows.Count; i++)
            {
                nodes.Add(new Node { Element = rows[i].View, Line = indent + "row " + (i + 1) });
                Walk(rows[i].View, indent + "  ", nodes);
            }
            WalkHeader(structured?.Footer, indent, nodes);
        }

        static void WalkHeader(object content, string indent, List<Node> nodes)
        {
            if (content is View view)
                Walk(view, indent, nodes);
            else if (content is string text && !string.IsNullOrWhiteSpace(text))
                nodes.Add(new Node { Line = indent + "label " + Quote(text), Keys = { Clean(text) } });
        }

        // The views of an items view's rows, made from its template as the rows come, kept while their items stay.
        static List<Row> Realize(ItemsView items)
        {
            var rows = realized.GetOrCreateValue(items);
            var source = items.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            int keep = 0;
            while (keep < rows.Count && keep < source.Count && ReferenceEquals(rows[keep].Item, source[keep]))
                keep++;
            foreach (var gone in rows.Skip(keep))
                items.RemoveLogicalChild(gone.View);
            rows.RemoveRange(keep, rows.Count - keep);
            for (int i = keep; i < source.Count; i++)
            {
                var item = source[i];
                var view = items.ItemTemplate?.CreateContent() as View ?? new Label { Text = item?.ToString() };
                view.BindingContext = item;
                items.AddLogicalChild(view);
                rowOf.AddOrUpdate(view, items);
                rows.Add(new Row { Item = item, View = view });
            }
            return rows;
        }

        static void AddName(Node node, Element element)
        {
            if (!string.IsNullOrEmpty(element.StyleId))
                node.Keys.Add(element.StyleId);
            if (!string.IsNullOrEmpty(element.AutomationId))
                node.Keys.Add(element.AutomationId);
        }

        static void Add(List<Node> nodes, Node node, string line, params string[] keys)
        {
            node.Line = line;
            node.Keys.InsertRange(0, keys.Where(k => !string.IsNullOrEmpty(k)));
            nodes.Add(node);
        }

        static string ImageName(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource file:
                    return string.IsNullOrEmpty(file.File) ? null : Path.GetFileName(file.File);
                case UriImageSource uri:
                    return uri.Uri == null ? null : Path.GetFileName(uri.Uri.AbsolutePath);
                case FontImageSource font:
                    return font.Glyph;
                case null:
                    return null;
                default:
                    return "(" + source.GetType().Name + ")";
            }
        }

        static string Clean(string text) => text == null ? null : Regex.Replace(text, @"\s+", " ").Trim();

        static string Quote(string text) => "\"" + Clean(text) + "\"";

        // ---------------------------------------------------------------- touch

        static List<Node> Touchable()
        {
            UpdateAppearing();
            Render(out var nodes);
            return nodes;
        }

        static Node Find(string name, Func<Node, bool> filter)
        {
            var nodes = Touchable().Where(n => n.Keys.Count > 0 && filter(n)).ToList();
            return nodes.FirstOrDefault(n => n.Keys.Contains(name))
                ?? nodes.FirstOrDefault(n => n.Keys.Any(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase)))
                ?? nodes.FirstOrDefault(n => n.Keys.Any(k => string.Equals(Path.GetFileNameWithoutExtension(k), name, StringComparison.OrdinalIgnoreCase)));
        }

        /// <summary>Taps the shown element with that text, image file name or name. Returns what went wrong, or null.</summary>
        public static string Tap(string name)
        {
            if (application == null)
                return "no app on screen";
            var node = Find(name, n => true);
            if (node == null)
                return "nothing on screen called " + Quote(name);
            if (node.Tap != null && node.Element == null)
            {
                node.Tap();
                return null;
            }
            var target = Covering(node.Element);
            if (target != node.Element)
                node = new Node { Element = target };
            for (var element = node.Element; element != null && !(element is Page && element != node.Element); element = element.Parent)
            {
                if (element is VisualElement visual && !visual.IsEnabled)
                    return Quote(name) + " is disabled";
                if (element == node.Element && node.Tap != null)
                {
                    node.Tap();
                    return null;
                }
                if (TapOne(element))
                    return null;
            }
            return null;
        }

        // What one element does with a tap: true when it took it.
        static bool TapOne(Element element)
        {
            switch (element)
            {
                case IButtonController button when element is Button || element is ImageButton:
                    button.SendPressed();
                    button.SendReleased();
                    button.SendClicked();
                    return true;
                case View view when view.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                    foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                        tap.SendTapped(view);
                    return true;
            }
            return false;
        }

        // A view drawn later in the same grid cell lies on top and takes the tap when it takes taps itself.
        static Element Covering(Element element)
        {
            for (var e = element; e?.Parent is Grid grid; e = grid)
            {
                if (!(e is View view))
                    break;
                var row = Grid.GetRow(view);
                var column = Grid.GetColumn(view);
                foreach (var later in grid.Children.Skip(grid.Children.IndexOf(view) + 1))
                {
                    if (later.IsVisible && later.Opacity > 0 && Grid.GetRow(later) == row && Grid.GetColumn(later) == column
                        && (later is Button || later is ImageButton || later.GestureRecognizers.OfType<TapGestureRecognizer>().Any()))
                        return later;
                }
            }
            return element;
        }

        /// <summary>Types the text into the entry with that name or placeholder ("type Phone number 98765").</summary>
        public static string Type(string nameAndText)
        {
            var (node, text) = FindByPrefix(nameAndText, (n, rest) => n.Element is Entry);
            if (node == null)
                return "no entry for " + Quote(nameAndText);
            var entry = (Entry)node.Element;
            if (!entry.IsEnabled || entry.IsReadOnly)
                return "the entry does not take text";
            entry.Focus();
            entry.Text = text;
            return null;
        }

        /// <summary>Scrolls the shown lists to their ends, as a finger does: each asks for its remaining items.</summary>
        public static string Scroll()
        {
            var lists = Touchable().Select(n => n.Element is View view && rowOf.TryGetValue(view, out var list) ? list : null)
                .Where(list => list != null && !(list is CarouselView)).Distinct().ToList();
            if (lists.Count == 0)
                return "no list on screen to scroll";
            foreach (var list in lists)
                list.SendRemainingItemsThresholdReached();
            return null;
        }

        /// <summary>
        /// Swipes the list or scroll view holding the shown item with that text until the item sits in its middle, as a
        /// finger turns a wheel: the view scrolls there and raises its Scrolled with that offset. Heights are the
        /// views' requested ones; the view's own is its fixed grid row's.
        /// </summary>
        public static string ScrollTo(string text)
        {
            var node = Find(text, n => n.Element != null);
            if (node == null)
                return "nothing on screen called " + Quote(text);
            foreach (var element in Ancestors(node.Element))
            {
                if (element is View row && rowOf.TryGetValue(row, out var of) && of is StructuredItemsView list)
                {
                    var above = realized.GetOrCreateValue(list).TakeWhile(r => r.View != row).Select(r => r.View).Append(list.Header as View);
                    list.SendScrolled(new ItemsViewScrolledEventArgs { VerticalOffset = Middle(list, above.Sum(Height), row) });
                    return null;
                }
                if (element.Parent is ScrollView scroll)
                {
                    double top = 0;
                    for (var e = node.Element; e != element; e = e.Parent)
                        if (e.Parent is StackLayout stack)
                            top += stack.Children.TakeWhile(c => c != e).Sum(c => Height(c) + stack.Spacing);
                    ((IScrollViewController)scroll).SetScrolledPosition(scroll.ScrollX, Middle(scroll, top, (View)node.Element));
                    return null;
                }
            }
            return Quote(text) + " is not in a list or scroll view";
        }

        // The offset at which an item this far down the view's content sits in the view's middle.
        static double Middle(View view, double top, View item) => Math.Max(0, top + Height(item) / 2 - Height(view) / 2);

        // A view's requested height, or that of the fixed grid row it fills.
        static double Height(View view)
        {
            if (view?.Parent is Grid grid && view.HeightRequest < 0)
                return grid.RowDefinitions.ElementAtOrDefault(Grid.GetRow(view))?.Height.Value ?? 0;
            return Math.Max(0, view?.HeightRequest ?? 0);
        }

        /// <summary>Pulls the shown content down, as a finger does: a RefreshView around it refreshes.</summary>
        public static string Refresh()
        {
            var refresh = Touchable().SelectMany(n => Ancestors(n.Element)).OfType<RefreshView>().FirstOrDefault(r => r.IsEnabled);
            if (refresh == null)
                return "nothing on screen to pull to refresh";
            refresh.IsRefreshing = true;
            return null;
        }

        static IEnumerable<Element> Ancestors(Element element)
        {
            for (; element != null; element = element.Parent)
                yield return element;
        }

        /// <summary>Picks the item in the picker with that name or title ("pick Country India").</summary>
        public static string Pick(string nameAndItem)
        {
            // Pickers may share a title (each survey question's "Choose an option"): the first with the item takes it.
            var (node, item) = FindByPrefix(nameAndItem, (n, rest) => n.Element is Picker p && IndexOf(p, rest) >= 0);
            if (node == null)
                (node, item) = FindByPrefix(nameAndItem, (n, rest) => n.Element is Picker);
            if (node == null)
                return "no picker for " + Quote(nameAndItem);
            var picker = (Picker)node.Element;
            if (!picker.IsEnabled)
                return "the picker is disabled";
            int index = IndexOf(picker, item);
            if (index < 0)
                return "the picker has no item " + Quote(item);
            picker.SelectedIndex = index;
            return null;
        }

        static int IndexOf(Picker picker, string item)
        {
            int index = picker.Items.IndexOf(item);
            return index >= 0 ? index : picker.Items.ToList().FindIndex(i => string.Equals(Clean(i), item, StringComparison.OrdinalIgnoreCase));
        }

        // The element whose name starts the line, and the rest of the line; the filter sees both.
        static (Node, string) FindByPrefix(string line, Func<Node, string, bool> filter)
        {
            var nodes = Touchable();
            foreach (var ignoreCase in new[] { false, true })
            {
                var comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
                var best = nodes.SelectMany(n => n.Keys.Select(k => (Node: n, Key: k)))
                    .Where(p => (line.StartsWith(p.Key + " ", comparison) || string.Equals(line, p.Key, comparison)) && filter(p.Node, Rest(line, p.Key)))
                    .OrderByDescending(p => p.Key.Length)
                    .FirstOrDefault();
                if (best.Node != null)
                    return (best.Node, Rest(line, best.Key));
            }
            return (null, null);
        }

        static string Rest(string line, string key) => line.Length > key.Length ? line.Substring(key.Length + 1) : "";

        /// <summary>
        /// The hardware back button inside the app: an open dialog is dismissed, then the top popup takes it, then the
        /// main page (a navigation stack pops). False: nothing took it, and the activity finishes.
        /// </summary>
        internal static bool BackPressed()
        {
            var dialog = Dialogs.Top;
            if (dialog != null)
            {
                Dialogs.Close(dialog, dialog.Dismiss);
                return true;
            }
            var toolkitPopup = PopupExtensions.Shown.LastOrDefault();
            if (toolkitPopup != null)
            {
                toolkitPopup.Dismiss(null);
                return true;
            }
            if (PopupNavigation.Instance.HandleBackButton())
                return true;
            return application?.MainPage?.SendBackButtonPressed() == true;
        }
    }
}
