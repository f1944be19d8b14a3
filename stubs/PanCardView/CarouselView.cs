// Stand-in for the CardsView package's PanCardView.CarouselView (not served by NuGet): only the members
// the app uses. It shows the card of the selected item; a swipe is a change of SelectedIndex, and
// SelectedItem follows it.
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace PanCardView
{
    /// <summary>
    /// Carousel of cards, one for each item of ItemsSource, built from ItemTemplate.
    /// </summary>
    public class CarouselView : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CarouselView), null, propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(CarouselView), null, propertyChanged: (bindable, oldValue, newValue) => ((CarouselView)bindable).ShowSelectedItem());

        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(CarouselView), 0, BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) => ((CarouselView)bindable).ShowSelectedItem());

        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(CarouselView), null, BindingMode.TwoWay, propertyChanged: OnSelectedItemChanged);

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        /// <summary>
        /// Selecting one of the items moves the carousel to it.
        /// </summary>
        private static void OnSelectedItemChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var carousel = (CarouselView)bindable;
            var index = carousel.ItemsSource?.Cast<object>().ToList().IndexOf(newValue) ?? -1;
            if (index != -1)
            {
                carousel.SelectedIndex = index;
            }
        }

        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var carousel = (CarouselView)bindable;
            if (oldValue is INotifyCollectionChanged oldItems)
            {
                oldItems.CollectionChanged -= carousel.OnItemsChanged;
            }
            if (newValue is INotifyCollectionChanged newItems)
            {
                newItems.CollectionChanged += carousel.OnItemsChanged;
            }
            carousel.ShowSelectedItem();
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => ShowSelectedItem();

        /// <summary>
        /// Builds the card of the selected item, with that item as its binding context.
        /// </summary>
        private void ShowSelectedItem()
        {
            var item = ItemsSource?.Cast<object>().ElementAtOrDefault(SelectedIndex);
            if (item != null)
            {
                SelectedItem = item;
            }
            if (item == null || ItemTemplate == null)
            {
                Content = null;
                return;
            }
            if (Content?.BindingContext == item)
            {
                return;
            }
            var card = (View)ItemTemplate.CreateContent();
            card.BindingContext = item;
            Content = card;
        }
    }
}
