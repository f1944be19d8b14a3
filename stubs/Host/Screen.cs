// Stand-in for the phone's renderer: the visible elements of a page as lines of text, each element
// that can be used numbered #N for that screen.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms;

namespace Host
{
    /// <summary>
    /// A row of a list view, to tap.
    /// </summary>
    public record ListRow(ListView List, int Group, int Index, Cell Cell);

    /// <summary>
    /// What the phone shows of a page: the tab bar, the toolbar items, then the labels, buttons,
    /// entries, date pickers, check boxes and list rows, top to bottom.
    /// </summary>
    public class Screen
    {
        private readonly List<object> targets = new List<object>();
        private readonly List<string> lines = new List<string>();

        public Screen(Page page)
        {
            if (page is TabbedPage tabbed)
            {
                lines.Add(string.Join("   ", tabbed.Children.Select(tab => Number(tab, tab == tabbed.CurrentPage ? $"[{tab.Title}]" : tab.Title))));
                page = tabbed.CurrentPage;
            }
            if (page is NavigationPage navigation)
            {
                page = navigation.CurrentPage;
            }
            lines.Add($"== {page.Title} ==");
            if (page.ToolbarItems.Count > 0)
            {
                lines.Add(string.Join("   ", page.ToolbarItems.Select(item => Number(item, $"({item.Text})"))));
            }
            if (page is ContentPage content)
            {
                Walk(content.Content, lines);
            }
        }

        public PanCardView.CarouselView Carousel { get; private set; }

        public string Text => string.Join("\n", lines);

        /// <summary>
        /// The element numbered #N, or null.
        /// </summary>
        public object this[int number] => number >= 1 && number <= targets.Count ? targets[number - 1] : null;

        private string Number(object target, string text)
        {
            targets.Add(target);
            return $"#{targets.Count} {text}";
        }

        private void Walk(Element element, List<string> parts)
        {
            if (element == null || element is VisualElement visual && !visual.IsVisible)
            {
                return;
            }
            // Only labels, buttons, text inputs, date pickers, check boxes and list views give a
            // line here. Any other control, such as an image or a switch, shows nothing, whereas a
            // phone's renderer draws it.
            switch (element)
            {
                case Label label:
                    if (!string.IsNullOrEmpty(label.Text))
                    {
                        parts.Add(Show(label.Text));
                    }
                    return;
                case Button button:
                    parts.Add(Number(button, $"[{Show(button.Text)}]"));
                    return;
                case InputView input:
                    var placeholder = (input as Entry)?.Placeholder ?? (input as SearchBar)?.Placeholder;
                    parts.Add(Number(input, $"\"{input.Text}\" ({placeholder})"));
                    return;
                case DatePicker picker:
                    parts.Add(Number(picker, $"<{picker.Date.ToString(picker.Format)}>"));
                    return;
                case CheckBox box:
                    parts.Add(Number(box, box.IsChecked ? "[x]" : "[ ]"));
                    return;
                case ListView list:
                    WalkList(list, parts);
                    return;
                case PanCardView.CarouselView carousel:
                    Carousel = carousel;
                    break;
            }
            IEnumerable<Element> children = ((IElementController)element).LogicalChildren;
            // Grid children are only put in row order and written one a line, so cells that a
            // phone would place side by side in columns come out one under the other.
            foreach (var child in element is Grid ? children.OrderBy(child => Grid.GetRow(child)) : children)
            {
                Walk(child, parts);
            }
        }

        /// <summary>
        /// One line a row, or a group with its rows.
        /// </summary>
        private void WalkList(ListView list, List<string> parts)
        {
            var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            for (var i = 0; i < items.Count; i++)
            {
                var row = new List<string>();
                if (list.IsGroupingEnabled)
                {
                    var group = items.GetGroup(i);
                    row.Add($"{group.Name}:");
                    for (var j = 0; j < group.Count; j++)
                    {
                        WalkRow(new ListRow(list, i, j, group[j]), row);
                    }
                }
                else
                {
                    WalkRow(new ListRow(list, -1, i, items[i]), row);
                }
                parts.Add("  " + string.Join(" ", row));
            }
        }

        private void WalkRow(ListRow row, List<string> parts)
        {
            if (row.Cell is TextCell text)
            {
                parts.Add(Number(row, text.Text));
            }
            else if (row.Cell is ViewCell view)
            {
                Walk(view.View, parts);
            }
        }

        /// <summary>
        /// Icon-font glyphs, private-use characters, are shown as \uXXXX.
        /// </summary>
        private static string Show(string text)
        {
            var shown = new StringBuilder();
            foreach (var character in text ?? string.Empty)
            {
                shown.Append(character >= '\uE000' && character <= '\uF8FF' ? $"\\u{(int)character:X4}" : character.ToString());
            }
            return shown.ToString().Replace("\r\n", "\n");
        }
    }
}
