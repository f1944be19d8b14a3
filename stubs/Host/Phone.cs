// Stand-in for the phone platform: it initializes Forms, registers the platform's services, starts
// the real App and passes on the user's typed taps, as the Android project would.
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MIROVIO.Saints.Mobile;
using MIROVIO.Saints.Mobile.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Calendar = MIROVIO.Saints.Mobile.Services.Calendar;

namespace Host
{
    /// <summary>
    /// The phone: the app's lifecycle, its screen and the commands typed by the user.
    /// </summary>
    public class Phone
    {
        private static MainThread mainThread;
        private Screen screen;
        private string lastScreen;

        public App App { get; private set; }

        /// <summary>
        /// Forms.Init and the platform's registrations, once a process.
        /// </summary>
        private static void Initialize()
        {
            // The culture is set to French whatever the machine's language, and again on each
            // Start since this runs before the once-only check, unlike an Android phone, whose
            // culture follows the device's language settings.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("fr-FR");
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = CultureInfo.DefaultThreadCurrentCulture;
            if (mainThread != null)
            {
                return;
            }
            mainThread = new MainThread();
            Device.PlatformServices = new PlatformServices(mainThread);
            Device.Info = new PhoneInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            DependencyService.Register<IApplicationService, ApplicationService>();
            DependencyService.Register<INotificationService, NotificationService>();
            DependencyService.Register<IDeserializer, PropertiesDeserializer>();
        }

        /// <summary>
        /// Starts the app and shows its first screens.
        /// </summary>
        public void Start()
        {
            Initialize();
            SynchronizationContext.SetSynchronizationContext(mainThread);
            // The app is built under the stub's main thread, whose posted work and async
            // continuations run only while it is pumped, unlike a phone, whose UI loop runs them
            // as they come; hence Start, Execute and Stop each end by pumping.
            App = new App();
            App.PropertyChanging += (sender, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                {
                    App.MainPage?.SendDisappearing();
                }
            };
            App.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                {
                    Appear(App.MainPage);
                }
            };
            App.SendStart();
            Appear(App.MainPage);
            // While the app shows no main page yet, each change of its screen is shown.
            mainThread.Pump(afterEach: () =>
            {
                if (!(App.MainPage is TabbedPage))
                {
                    Print(onlyChanged: true);
                }
            });
            Print();
        }

        /// <summary>
        /// Runs one typed command and shows the screen; false at quit.
        /// </summary>
        public bool Execute(string line)
        {
            var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return true;
            }
            try
            {
                switch (words[0])
                {
                    case "tap":
                        Tap(screen[int.Parse(words[1])]);
                        break;
                    case "type":
                        ((InputView)screen[int.Parse(words[1])]).Text = words.Length > 2 ? words[2] : string.Empty;
                        break;
                    case "date":
                        var day = DateTime.ParseExact(words[2], "dd/MM", CultureInfo.InvariantCulture);
                        ((DatePicker)screen[int.Parse(words[1])]).Date = new DateTime(DateTime.Today.Year, day.Month, day.Day);
                        break;
                    case "swipe":
                        var index = screen.Carousel.SelectedIndex + (words[1] == "left" ? 1 : -1);
                        if (index >= 0 && index < screen.Carousel.ItemsSource.Cast<object>().Count())
                        {
                            screen.Carousel.SelectedIndex = index;
                        }
                        break;
                    case "sleep":
                        App.SendSleep();
                        break;
                    case "resume":
                        App.SendResume();
                        break;
                    case "notify":
                        Show(Calendar.Instance.NotifyAsync(DateTime.ParseExact(words[1], "yyyy-MM-dd", CultureInfo.InvariantCulture), null));
                        break;
                    case "push":
                        Show(RawNotificationService.Instance.ProcessAsync(line.Trim().Substring(4).Trim(), null));
                        break;
                    case "quit":
                        return false;
                    default:
                        Console.WriteLine($"Commande inconnue : {words[0]}");
                        break;
                }
            }
            catch (Exception exception) when (exception is FormatException || exception is IndexOutOfRangeException || exception is InvalidCastException || exception is NullReferenceException)
            {
                Console.WriteLine($"Commande invalide : {line}");
            }
            mainThread.Pump();
            Print();
            return true;
        }

        /// <summary>
        /// The app goes to sleep, as when the user leaves it.
        /// </summary>
        public void Stop()
        {
            App.SendSleep();
            mainThread.Pump();
        }

        private static void Appear(Page page)
        {
            page.SendAppearing();
            if (page is TabbedPage tabbed)
            {
                tabbed.PropertyChanging += (sender, e) =>
                {
                    if (e.PropertyName == nameof(TabbedPage.CurrentPage))
                    {
                        tabbed.CurrentPage?.SendDisappearing();
                    }
                };
                tabbed.CurrentPageChanged += (sender, e) => tabbed.CurrentPage.SendAppearing();
            }
        }

        private static void Tap(object target)
        {
            switch (target)
            {
                case Button button:
                    ((IButtonController)button).SendClicked();
                    break;
                case ToolbarItem item:
                    ((IMenuItemController)item).Activate();
                    break;
                case Page tab:
                    ((TabbedPage)tab.Parent).CurrentPage = tab;
                    break;
                case CheckBox box:
                    box.IsChecked = !box.IsChecked;
                    break;
                case ListRow row when row.Group >= 0:
                    row.List.NotifyRowTapped(row.Group, row.Index, row.Cell);
                    break;
                case ListRow row:
                    row.List.NotifyRowTapped(row.Index, row.Cell);
                    break;
                case Entry entry:
                    ((IEntryController)entry).SendCompleted();
                    break;
                case SearchBar bar:
                    ((ISearchBarController)bar).OnSearchButtonPressed();
                    break;
                default:
                    throw new InvalidCastException();
            }
        }

        /// <summary>
        /// A notification when it has a title, the badge when its count is not negative.
        /// </summary>
        private static void Show(Task<MIROVIO.Saints.Mobile.Models.Notification> task)
        {
            mainThread.Pump(task);
            var notification = task.Result;
            var service = DependencyService.Get<INotificationService>();
            if (!string.IsNullOrEmpty(notification.Title))
            {
                service.AddNotification(notification.Title, notification.Description);
            }
            if (notification.Count >= 0)
            {
                service.AddBadge(notification.Count);
            }
        }

        private void Print(bool onlyChanged = false)
        {
            screen = new Screen(App.MainPage);
            if (onlyChanged && screen.Text == lastScreen)
            {
                return;
            }
            lastScreen = screen.Text;
            Console.WriteLine("--------------------------------");
            Console.WriteLine(screen.Text);
        }
    }
}
