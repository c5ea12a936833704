// The launcher's view of the screen: finds views by x:Name or type for touches, and prints the
// page on top a line a visible view.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Views;
using MediaPlaying.Controls;
using Xamarin.Forms;

namespace Launcher
{
    public static partial class Program
    {
        /// <summary>
        /// An invisible view is skipped with everything under it, so touches and the printout see
        /// only what would be on screen.
        /// </summary>
        private static IEnumerable<Element> Descendants(Element element)
        {
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                if (child is VisualElement view && !view.IsVisible)
                    continue;
                yield return child;
                foreach (var descendant in Descendants(child))
                    yield return descendant;
            }
        }

        /// <summary>
        /// The x:Names of the page's views, and of the views inside its own controls as Owner.Name.
        /// </summary>
        private static Dictionary<Element, string> Names(Page page)
        {
            var names = new Dictionary<Element, string>();
            // Only elements whose types come from outside Xamarin.Forms are scanned for their
            // private instance fields. An owner that was named earlier gives its fields the
            // "Owner." prefix, and the first name found for an element is the one kept.
            foreach (var owner in Descendants(page).Prepend(page).Where(e => e.GetType().Assembly != typeof(Element).Assembly))
            {
                var prefix = names.TryGetValue(owner, out var ownerName) ? ownerName + "." : "";
                foreach (var field in owner.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.GetValue(owner) is Element named && !names.ContainsKey(named))
                        names[named] = prefix + field.Name;
                }
            }
            return names;
        }

        private static Element Find(string name)
        {
            var page = _activity.TopPage;
            var names = Names(page);
            // A name match is tried before a type-name match, so a view's x:Name wins over another
            // view whose type has that name.
            return Descendants(page).FirstOrDefault(e => names.TryGetValue(e, out var n) && n == name)
                   ?? Descendants(page).FirstOrDefault(e => e.GetType().Name == name);
        }

        private static void Tap(string name, string item)
        {
            // A real touch lands by screen position; here the view is chosen by name, and a list
            // row by the text it shows.
            var element = Find(name);
            if (element is ListView list)
            {
                var row = Rows(list).FirstOrDefault(r => r.Text == item);
                if (row.Cell == null)
                    Console.WriteLine($"{name} shows no item {item}.");
                else if (list.IsGroupingEnabled)
                    list.NotifyRowTapped(row.Group, row.Index, row.Cell);
                else
                    list.NotifyRowTapped(row.Index, row.Cell);
                return;
            }

            // A touch lands on the topmost view there that takes touches.
            var target = element == null ? null : Descendants(element).Reverse().Prepend(element).FirstOrDefault(IsTouchable);
            switch (target)
            {
                case null:
                    Console.WriteLine($"Nothing named {name} takes a touch here.");
                    break;
                case Button button:
                    if (button.IsEnabled)
                        button.SendClicked();
                    else
                        Console.WriteLine($"{name} is disabled.");
                    break;
                case Switch switchView:
                    switchView.IsToggled = !switchView.IsToggled;
                    break;
                case InputView input:
                    input.Focus();
                    break;
                case View view:
                    foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>())
                        tap.SendTapped(view);
                    break;
            }
        }

        private static bool IsTouchable(Element element)
        {
            return element is Button || element is Switch || element is InputView
                   || element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();
        }

        /// <summary>
        /// A long press on the list's item, then the context action MENU; the item's text may hold
        /// spaces, so the longest item text that starts the rest is taken.
        /// </summary>
        private static void Hold(string name, string itemAndMenu)
        {
            var row = Find(name) is ListView list
                ? Rows(list).Where(r => itemAndMenu.StartsWith(r.Text + " ")).OrderByDescending(r => r.Text.Length).FirstOrDefault()
                : default;
            var menu = row.Cell?.ContextActions.FirstOrDefault(m => m.Text == itemAndMenu.Substring(row.Text.Length + 1));
            if (menu == null)
                Console.WriteLine($"No such list item or context action: {name} {itemAndMenu}");
            else
                ((IMenuItemController)menu).Activate();
        }

        /// <summary>
        /// The list's rows as shown: group headers (Index -1) and items, each with its cell's text.
        /// </summary>
        private static List<(int Group, int Index, Cell Cell, string Text)> Rows(ListView list)
        {
            var rows = new List<(int, int, Cell, string)>();
            var templatedItems = (ITemplatedItemsList<Cell>)list.TemplatedItems;
            if (!list.IsGroupingEnabled)
            {
                var cells = (IReadOnlyList<Cell>)templatedItems;
                for (var i = 0; i < cells.Count; i++)
                    rows.Add((0, i, cells[i], CellText(cells[i])));
                return rows;
            }

            for (var g = 0; g < ((IReadOnlyList<Cell>)templatedItems).Count; g++)
            {
                var group = templatedItems.GetGroup(g);
                // Headers get index -1, which ShowList prints as "#" lines and never marks as
                // selected.
                rows.Add((g, -1, group.HeaderContent, CellText(group.HeaderContent)));
                var cells = (IReadOnlyList<Cell>)group;
                for (var i = 0; i < cells.Count; i++)
                    rows.Add((g, i, cells[i], CellText(cells[i])));
            }
            return rows;
        }

        private static string CellText(Cell cell)
        {
            return cell is ViewCell viewCell
                ? string.Join(" ", Descendants(viewCell.View).Prepend(viewCell.View).OfType<Label>().Select(l => l.Text))
                : cell?.ToString();
        }

        private static string ColorName(Color color)
        {
            return typeof(Color).GetFields(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(f => f.FieldType == typeof(Color) && (Color)f.GetValue(null) == color)?.Name.ToLower();
        }

        private static void Show()
        {
            var page = _activity.TopPage;
            var names = Names(page);
            Console.WriteLine($"[{page.GetType().Name}]");
            foreach (var element in Descendants(page))
            {
                var name = names.TryGetValue(element, out var n) ? " " + n : "";
                var line = Describe(element, name);
                if (line == null && name != "" && element.Parent is AbsoluteLayout)
                    line = name.Trim();
                if (line == null)
                    continue;
                if (element.Parent is AbsoluteLayout)
                {
                    var bounds = AbsoluteLayout.GetLayoutBounds((BindableObject)element);
                    line += $" at {bounds.X},{bounds.Y},{bounds.Width},{bounds.Height}";
                }
                if (element is VisualElement view && view.IsFocused)
                    line += " [focused]";
                Console.WriteLine("  " + line);
                if (element is ListView list)
                    ShowList(list);
            }
            var flags = _activity.Window.Flags;
            Console.WriteLine("  window:" + (flags.HasFlag(WindowManagerFlags.Fullscreen) ? " full screen" : "")
                              + (flags.HasFlag(WindowManagerFlags.KeepScreenOn) ? " keep screen on" : ""));
        }

        private static string Describe(Element element, string name)
        {
            switch (element)
            {
                case Label label when !string.IsNullOrEmpty(label.Text):
                    return $"label{name}: {label.Text}";
                case Entry entry:
                    var text = entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text;
                    return $"entry{name}: \"{text}\" (placeholder: {entry.Placeholder})";
                case SearchBar searchBar:
                    return $"search bar{name}: \"{searchBar.Text}\" (placeholder: {searchBar.Placeholder})";
                case Button button:
                    return $"button{name}: {button.Text}" + (button.IsEnabled ? "" : " (disabled)");
                case Switch switchView:
                    return $"switch{name}: " + (switchView.IsToggled ? "on" : "off");
                case ActivityIndicator indicator when indicator.IsRunning:
                    return "busy";
                case VideoPlayerView player:
                    return $"player{name}: source \"{player.VideoSource}\", {player.PlayerState}, full screen: "
                           + (player.IsFullScreen ? "yes" : "no");
                case ListView _:
                    return $"list{name}:";
                default:
                    return null;
            }
        }

        private static void ShowList(ListView list)
        {
            var rows = Rows(list);
            foreach (var row in rows)
            {
                var color = (row.Cell as ViewCell)?.View is Label label ? $" ({ColorName(label.TextColor)})" : "";
                // The "> " mark goes on the item whose binding context is the list's SelectedItem,
                // compared by reference.
                var selected = row.Cell.BindingContext == list.SelectedItem && row.Index >= 0 ? "> " : "  ";
                Console.WriteLine(row.Index < 0 ? $"    # {row.Text}" : $"    {selected}{row.Text}{color}");
            }
            var target = _activity.ScrollTargets.TryGetValue(list, out var item)
                ? rows.FirstOrDefault(r => r.Index >= 0 && r.Cell.BindingContext == item).Cell
                : null;
            if (target != null)
                Console.WriteLine("    scrolled to: " + CellText(target));
        }
    }
}
