#pragma warning disable 1591

namespace MIROVIO.Saints.Mobile.Views {
    using System.Runtime.CompilerServices;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    public partial class HomePage : global::Xamarin.Forms.ContentPage {
        
        /// <summary>
        /// Row for an added name: the name fills the width and the tick box sits at the right.
        /// </summary>
        private ViewCell CreateAddedNameCell() {
            var cell = new ViewCell();

            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var nameLabel = new Label();
            nameLabel.SetBinding(Label.TextProperty, "Name");
            nameLabel.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            nameLabel.VerticalOptions = LayoutOptions.Center;
            // The cast throws when the key holds something other than a Color.
            nameLabel.TextColor = (Color)FindResource("NavigationPrimary");
            nameLabel.Margin = new Thickness(2, 0, 0, 0);
            grid.Children.Add(nameLabel);

            var selectionBox = new CheckBox();
            // Two-way, so a tick writes back to the item's IsSelected.
            selectionBox.SetBinding(CheckBox.IsCheckedProperty, "IsSelected", BindingMode.TwoWay);
            selectionBox.VerticalOptions = LayoutOptions.Center;
            // Column 1 is the Auto column, which keeps the box at the right edge.
            Grid.SetColumn(selectionBox, 1);
            selectionBox.Color = (Color)FindResource("NavigationPrimary");
            selectionBox.Margin = new Thickness(2, 0, 0, 0);
            selectionBox.Visual = VisualMarker.Material;
            grid.Children.Add(selectionBox);

            cell.View = grid;
            return cell;
        }

        private object FindResource(string key) {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // Unlike FindStaticResource, a key missing from both dictionaries throws here, because
            // the dictionary's indexer throws.
            return Application.Current.Resources[key];
        }
    }
}
#pragma warning restore 1591
