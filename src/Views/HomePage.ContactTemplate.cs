/*
 * Builds the row template for the home page list: each row is a three-column grid with a round
 * avatar, a display name and a check box, bound by property name to the item the row shows. Colors
 * come from a resource lookup that checks the page's resources first and then the application's.
 */
using Xamarin.Essentials;
using Xamarin.Forms;

using MIROVIO.Saints.Mobile.ViewModels;

namespace MIROVIO.Saints.Mobile.Views
{
	public partial class HomePage : ContentPage
	{
		private DataTemplate CreateItemTemplate()
		{
			return new DataTemplate(() =>
			{
				var grid = new Grid
				{
					BackgroundColor = (Color)FindStaticResource("ApplicationBackgroundColorBrush")
				};
				// The Auto columns size to the avatar and the check box, and the star column gives
				// the name all remaining width.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

				var image = new Image
				{
					Aspect = Aspect.AspectFill,
					HeightRequest = 40d,
					WidthRequest = 40d
				};
				image.SetBinding(Image.SourceProperty, "Image");

				// A corner radius of 20 on a clipped 40 by 40 image draws the avatar as a circle.
				var frame = new Frame
				{
					CornerRadius = 20f,
					Margin = new Thickness(0d),
					Padding = new Thickness(0d),
					IsClippedToBounds = true,
					VerticalOptions = LayoutOptions.Center,
					BorderColor = (Color)FindStaticResource("NavigationPrimary"),
					Content = image
				};
				frame.SetBinding(VisualElement.IsVisibleProperty, "HasImage");
				grid.Children.Add(frame);

				var label = new Label
				{
					FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
					VerticalOptions = LayoutOptions.Center,
					TextColor = (Color)FindStaticResource("NavigationPrimary"),
					Margin = new Thickness(2d, 0d, 0d, 0d)
				};
				label.SetBinding(Label.TextProperty, "DisplayName");
				Grid.SetColumn(label, 1);
				grid.Children.Add(label);

				var checkBox = new CheckBox
				{
					VerticalOptions = LayoutOptions.Center,
					Color = (Color)FindStaticResource("NavigationPrimary"),
					Margin = new Thickness(2d, 0d, 0d, 0d),
					Visual = VisualMarker.Material
				};
				// TwoWay binding writes a tick back to the item's IsSelected property.
				checkBox.SetBinding(CheckBox.IsCheckedProperty, "IsSelected", BindingMode.TwoWay);
				Grid.SetColumn(checkBox, 2);
				grid.Children.Add(checkBox);

				return new ViewCell { View = grid };
			});
		}

		private object FindStaticResource(string key)
		{
			object value;
			// A key in the page's resources takes precedence over the same key in the
			// application's resources.
			if (Resources != null && Resources.TryGetValue(key, out value))
				return value;
			if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
				return value;
			// Every key used above must exist in one of the two dictionaries, since unboxing this
			// null to Color throws.
			return null;
		}
	}
}
