/*
 * Builds the home page whose carousel cards are made in code, with no XAML card template. The
 * constructor binds a new HomeViewModel to the page and points the carousel's ItemTemplate at
 * LoadCardTemplate. LoadCardTemplate then runs for each card view the template creates. Each card
 * stacks three bound sections in one grid cell: the front side, the contacts side and the
 * added-names side. The view model's visibility flags choose which sections show. Card buttons
 * reach the page-level view model's commands through MainGrid, while the card's own bindings
 * resolve against the carousel item.
 */
using PanCardView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MIROVIO.Saints.Mobile.ViewModels;

namespace MIROVIO.Saints.Mobile.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : global::Xamarin.Forms.ContentPage {

        /// <summary>
        /// Created once per page instance and kept so OnAppearing can reach the same object that
        /// serves as BindingContext.
        /// </summary>
        private HomeViewModel viewModel;

        public HomePage() {
            // Must run first: Carousel and MainGrid are named elements, and they are only set once
            // the XAML markup has been loaded.
            InitializeComponent();

            viewModel = new HomeViewModel();
            BindingContext = viewModel;
            // The DataTemplate keeps a reference to the method instead of a built view, so each
            // card gets its own freshly built element tree.
            Carousel.ItemTemplate = new DataTemplate(LoadCardTemplate);
        }

        protected override void OnAppearing() {
            // Initialize runs on every appearance, not only the first, so returning to the page
            // calls it again.
            base.OnAppearing();

            viewModel.Initialize();
        }
        
        private object LoadCardTemplate() {
            // The casts assume the resources hold a Color and an OnPlatform string; a resource of
            // another type throws InvalidCastException here.
            var primary = (Color)GetResource("NavigationPrimary");
            // The first cast gets the OnPlatform object, and the second applies its conversion to
            // string, which yields the value for the current platform.
            var iconFont = (string)(OnPlatform<string>)GetResource("SegoeMdl2Font");

            // The outer frame draws the coloured border. Its top margin (40 on phones, 60 on
            // tablets) leaves room for the rings added at the end.
            var cardFrame = new Frame {
                Margin = ByIdiom(new Thickness(20, 40, 20, 20), new Thickness(40, 60, 40, 40)),
                Padding = ByIdiom(new Thickness(20), new Thickness(40)),
                BackgroundColor = primary,
                CornerRadius = 10f,
                HasShadow = false
            };

            var innerFrame = new Frame {
                Margin = new Thickness(3),
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HasShadow = false
            };

            // No row or column definitions, so all three section grids share a single cell and
            // overlap. Only their bound IsVisible flags decide which one is seen.
            var contentGrid = new Grid();

            // Front side: date, saint name and related names
            var frontGrid = CreateSectionGrid("IsFrontContentVisible");

            // The date label and the two buttons all sit in row 0. Their horizontal alignment
            // (start, centre, end) keeps them apart instead of separate columns.
            var contactsButton = CreateRoundButton(30, LayoutOptions.End, LayoutOptions.Start);
            Grid.SetRow(contactsButton, 0);
            contactsButton.BackgroundColor = primary;
            contactsButton.SetBinding(Button.TextProperty, "Contacts.Count");
            contactsButton.TextColor = Color.White;
            contactsButton.SetBinding(VisualElement.IsVisibleProperty, "HasContacts");
            // The card's BindingContext is the carousel item, so commands are looked up on
            // MainGrid's BindingContext. Binding(".") passes the item itself as the parameter.
            contactsButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.DisplayDetailsCommand", source: MainGrid));
            contactsButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
            frontGrid.Children.Add(contactsButton);

            var addedNamesButton = CreateRoundButton(30, LayoutOptions.Start, LayoutOptions.Start);
            Grid.SetRow(addedNamesButton, 0);
            addedNamesButton.BackgroundColor = Color.White;
            addedNamesButton.Text = "\uE74D";
            addedNamesButton.FontFamily = iconFont;
            addedNamesButton.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button));
            addedNamesButton.TextColor = primary;
            addedNamesButton.SetBinding(VisualElement.IsVisibleProperty, "HasAddedNames");
            addedNamesButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.DisplayAddedNamesCommand", source: MainGrid));
            addedNamesButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
            frontGrid.Children.Add(addedNamesButton);

            var dateLabel = new Label {
                FontSize = ByIdiom(Device.GetNamedSize(NamedSize.Medium, typeof(Label)), Device.GetNamedSize(NamedSize.Large, typeof(Label))),
                HorizontalOptions = LayoutOptions.Center,
                TextColor = primary
            };
            dateLabel.SetBinding(Label.TextProperty, "DisplayDate");
            Grid.SetRow(dateLabel, 0);
            frontGrid.Children.Add(dateLabel);

            var nameLabel = new Label {
                FontSize = ByIdiom(Device.GetNamedSize(NamedSize.Large, typeof(Label)), 36d),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = primary
            };
            nameLabel.SetBinding(Label.TextProperty, "Saint.DisplayName");
            Grid.SetRow(nameLabel, 1);
            frontGrid.Children.Add(nameLabel);

            var saintsLabel = new Label {
                FontSize = ByIdiom(Device.GetNamedSize(NamedSize.Micro, typeof(Label)), Device.GetNamedSize(NamedSize.Medium, typeof(Label))),
                HorizontalOptions = LayoutOptions.Center,
                TextColor = primary
            };
            // The converter comes from resources, so GetResource throws here if the
            // DetailsStringConverter key is absent at both levels.
            saintsLabel.SetBinding(Label.TextProperty, new Binding("Saint.Saints", converter: (IValueConverter)GetResource("DetailsStringConverter")));
            Grid.SetRow(saintsLabel, 2);
            frontGrid.Children.Add(saintsLabel);

            contentGrid.Children.Add(frontGrid);

            // Back side: matching contacts
            var contactsGrid = CreateSectionGrid("IsBackContentVisible");

            // No row is set, so the button falls into row 0, the Auto-height header row.
            var closeDetailsButton = CreateRoundButton(30, LayoutOptions.Start, LayoutOptions.Start);
            closeDetailsButton.BackgroundColor = primary;
            closeDetailsButton.Text = "\uF0B0";
            closeDetailsButton.FontFamily = iconFont;
            closeDetailsButton.TextColor = Color.White;
            closeDetailsButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.CloseDetailsCommand", source: MainGrid));
            closeDetailsButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
            contactsGrid.Children.Add(closeDetailsButton);

            var contactsScroll = new ScrollView {
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };
            Grid.SetRow(contactsScroll, 1);
            var contactsList = new ListView {
                Margin = new Thickness(0),
                BackgroundColor = (Color)GetResource("ApplicationBackgroundColorBrush"),
                ItemTemplate = CreateItemTemplate()
            };
            // Binds the list to the item's Contacts. That same collection is later passed whole to
            // SendCommand.
            contactsList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "Contacts");
            contactsScroll.Content = contactsList;
            contactsGrid.Children.Add(contactsScroll);

            var sendButton = CreateRoundButton(50, LayoutOptions.Center, LayoutOptions.Center);
            Grid.SetRow(sendButton, 2);
            sendButton.Text = "\uE715";
            sendButton.TextColor = Color.White;
            sendButton.BackgroundColor = primary;
            sendButton.FontFamily = iconFont;
            sendButton.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Button));
            sendButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.SendCommand", source: MainGrid));
            // Unlike the close buttons, this one sends the Contacts collection, not the item, as
            // its command parameter.
            sendButton.SetBinding(Button.CommandParameterProperty, "Contacts");
            contactsGrid.Children.Add(sendButton);

            contentGrid.Children.Add(contactsGrid);

            // Back side: names added by the user
            var addedNamesGrid = CreateSectionGrid("IsBackAddedNamesContentVisible");

            var closeAddedNamesButton = CreateRoundButton(30, LayoutOptions.Start, LayoutOptions.Start);
            closeAddedNamesButton.BackgroundColor = primary;
            closeAddedNamesButton.Text = "\uF0B0";
            closeAddedNamesButton.FontFamily = iconFont;
            closeAddedNamesButton.TextColor = Color.White;
            closeAddedNamesButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.CloseAddedNamesCommand", source: MainGrid));
            closeAddedNamesButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
            addedNamesGrid.Children.Add(closeAddedNamesButton);

            var addedNamesScroll = new ScrollView {
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };
            Grid.SetRow(addedNamesScroll, 1);
            var addedNamesList = new ListView {
                Margin = new Thickness(0),
                ItemTemplate = new DataTemplate(CreateAddedNameCell)
            };
            // The list reads Saint.AddedSaints, and the delete button below passes that same
            // collection to DeleteAddedNamesCommand.
            addedNamesList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "Saint.AddedSaints");
            addedNamesScroll.Content = addedNamesList;
            addedNamesGrid.Children.Add(addedNamesScroll);

            var deleteButton = CreateRoundButton(50, LayoutOptions.Center, LayoutOptions.Center);
            Grid.SetRow(deleteButton, 2);
            deleteButton.Text = "\uE74D";
            deleteButton.TextColor = Color.White;
            deleteButton.BackgroundColor = primary;
            deleteButton.FontFamily = iconFont;
            deleteButton.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Button));
            deleteButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.DeleteAddedNamesCommand", source: MainGrid));
            deleteButton.SetBinding(Button.CommandParameterProperty, "Saint.AddedSaints");
            addedNamesGrid.Children.Add(deleteButton);

            contentGrid.Children.Add(addedNamesGrid);

            innerFrame.Content = contentGrid;
            cardFrame.Content = innerFrame;

            // Children added later sit on top in the shared cell, so the rings overlap the card's
            // top edge. Rings span 12 to 52 on phones against a card top at 40, and 12 to 82 on
            // tablets against 60.
            var rootGrid = new Grid();
            rootGrid.Children.Add(cardFrame);
            rootGrid.Children.Add(CreateRing(primary, LayoutOptions.Start, new Thickness(60, 12, 0, 0), new Thickness(130, 12, 0, 0)));
            rootGrid.Children.Add(CreateRing(primary, LayoutOptions.End, new Thickness(0, 12, 60, 0), new Thickness(0, 12, 130, 0)));

            return new ContentView {
                Content = rootGrid
            };
        }

        /// <summary>
        /// Rows are Auto, Star, Auto: a header sized to its buttons, a middle row taking the
        /// remaining height, and a footer sized to its content. visibilityPath resolves against the
        /// carousel item.
        /// </summary>
        private static Grid CreateSectionGrid(string visibilityPath) {
            var grid = new Grid();
            grid.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            return grid;
        }

        /// <summary>
        /// BorderRadius uses integer division, so size 30 gives 15 and size 50 gives 25. That is
        /// half the side, which makes the square button a circle. An odd size would round down.
        /// </summary>
        private static Button CreateRoundButton(int size, LayoutOptions horizontalOptions, LayoutOptions verticalOptions) {
            return new Button {
                HeightRequest = size,
                WidthRequest = size,
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                BorderRadius = size / 2,
                HorizontalOptions = horizontalOptions,
                VerticalOptions = verticalOptions
            };
        }

        /// <summary>
        /// Draws one of the two small rounded frames above the card: 20 by 40 on phones and 40 by
        /// 70 on tablets. The margin supplied for each idiom sets the horizontal offset from its
        /// side.
        /// </summary>
        private static Frame CreateRing(Color color, LayoutOptions horizontalOptions, Thickness phoneMargin, Thickness tabletMargin) {
            return new Frame {
                BackgroundColor = color,
                CornerRadius = ByIdiom(10f, 20f),
                WidthRequest = ByIdiom(20d, 40d),
                HeightRequest = ByIdiom(40d, 70d),
                BorderColor = Color.White,
                HorizontalOptions = horizontalOptions,
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(0),
                Margin = ByIdiom(phoneMargin, tabletMargin),
                HasShadow = false
            };
        }

        /// <summary>
        /// Only TargetIdiom.Tablet selects the tablet value. Every other idiom, including desktop,
        /// gets the phone value.
        /// </summary>
        private static T ByIdiom<T>(T phone, T tablet) {
            return Device.Idiom == TargetIdiom.Tablet ? tablet : phone;
        }

        /// <summary>
        /// Looks in the page's own resources first, then the application's, so a page-level key
        /// hides an application key of the same name. A key missing at both levels throws
        /// KeyNotFoundException instead of returning null.
        /// </summary>
        private object GetResource(string key) {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            // The null checks allow this lookup to run when no Application instance exists. In
            // that case the key counts as not found and the exception below is thrown.
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            throw new System.Collections.Generic.KeyNotFoundException("StaticResource not found for key " + key);
        }
    }
}
