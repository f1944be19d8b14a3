/*
 * Shows startup progress while the Calendar service loads, then replaces the application's main
 * page. The constructor reads the version from IApplicationService and subscribes to
 * ActivityIndicatorMessage so progress text sent from elsewhere appears on the main thread.
 * InitializeAsync awaits LoadAsync, which records the contacts permission on the Calendar
 * singleton before loading the data, and then installs MainPage whether or not loading succeeded.
 */
using MIROVIO.Saints.Mobile.Services;
using MIROVIO.Saints.Mobile.Views;
using Plugin.Permissions.Abstractions;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MIROVIO.Saints.Mobile.ViewModels
{
    public class SplashScreenViewModel : BaseViewModel
    {
        #region Fields

        private string version;

        private INavigation navigation;

        private string activityIndicatorMessage;
        private object notificationLock;

        private Page page;

        #endregion

        #region Constructors

        public SplashScreenViewModel(Page page, INavigation navigation)
        {
            this.page = page;
            this.navigation = navigation;

            notificationLock = new object();
            Title = "Les fêtes du jour";

            Version = DependencyService.Get<IApplicationService>().GetVersion();
            MessagingCenter.Subscribe<object, string>(this, Constants.Messaging.ActivityIndicatorMessage, (sender, message) =>
            {
                // The lock covers only the posting; the assignment itself runs later on the UI
                // thread.
                lock (notificationLock)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        ActivityIndicatorMessage = message;
                    });
                }
            });
        }
        #endregion

        #region Properties

        public string Version
        {
            get => version;
            set
            {
                if (version == value)
                {
                    return;
                }

                version = value;

                OnPropertyChanged(nameof(Version));
                // FullVersion is derived from version, so both changes are raised by hand instead
                // of through SetProperty; a version of 1.2 shows as v1.2.
                OnPropertyChanged(nameof(FullVersion));
            }
        }

        public string FullVersion
        {
            get => $"v{version}";
        }


        public string ActivityIndicatorMessage
        {
            get => activityIndicatorMessage;
            set => SetProperty(ref activityIndicatorMessage, value);
        }
        #endregion

        #region Methods

        internal async Task InitializeAsync()
        {
            await LoadAsync();

            // Exceptions from loading are caught inside LoadAsync, so MainPage is installed even
            // after a failed load.
            Device.BeginInvokeOnMainThread(() => 
            {
                Application.Current.MainPage = new MainPage();
            });
        }

        private async Task LoadAsync()
        {
            var calendar = Calendar.Instance;
            // The permission is checked before the busy guard, so it is recorded even when a load
            // is already running.
            var result = await Services.Permission.Instance.CheckPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Contacts);
            calendar.AreContactsAuthorized = result;

            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            try
            {
                // Any exception from loading is swallowed, and finally clears IsBusy.
                await Calendar.Instance.LoadAsync();
            }
            catch (Exception exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion
    }
}
