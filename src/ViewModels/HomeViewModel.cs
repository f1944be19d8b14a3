/*
 * Drives the calendar view. Initialize copies the Calendar service's days into Calendars once and
 * selects today's entry, keeping SelectedDay and CalendarIndex in step so the view can position on
 * it. Two MessagingCenter subscriptions, DisplayDate and AddFirstname, run their work on the main
 * thread to jump to a date, or to merge a newly added name and refresh that day's contacts.
 * Commands flip visibility flags on a Calendar item to show its details or added-names pane,
 * compose an SMS to selected contacts, and delete selected manually added names.
 * RefreshContactsAsync itself sends DisplayDate, so both adding and deleting end by moving to that
 * date and the calendar tab.
 */
using MIROVIO.Saints.Mobile.Models;
using MIROVIO.Saints.Mobile.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace MIROVIO.Saints.Mobile.ViewModels
{
    public class HomeViewModel : BaseViewModel
    {
        #region Fields

        private Calendar selectedDay;
        private int calendarIndex;

        private ICommand displayDetailsCommand;
        private ICommand displayAddedNamesCommand;
        private ICommand closeDetailsCommand;
        private ICommand closeAddedNamesCommand;
        private ICommand sendCommand;
        private ICommand deleteAddedNamesCommand;
        private ICommand todayCommand;

        #endregion

        #region Constructors

        public HomeViewModel()
        {
            Title = "Accueil";

            Calendars = new ObservableCollection<Calendar>();
            
            // Both handlers post their work to the main thread because they change bound
            // properties and collections.
            MessagingCenter.Subscribe<object, DateTime>(this, Constants.Messaging.DisplayDate, (sender, date) => 
            {
                Device.BeginInvokeOnMainThread(async () => 
                {
                    await DisplayDateAsync(date);
                });
            });

            MessagingCenter.Subscribe<object, DateTime>(this, Constants.Messaging.AddFirstname, (sender, date) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // The merge runs before the contact refresh, and the refresh then navigates to
                    // the date.
                    OnFirstnameAdded(date);
                    await RefreshContactsAsync(date);
                });
            });

        }

        #endregion

        #region Commands
        public ICommand DisplayDetailsCommand => displayDetailsCommand ?? (displayDetailsCommand = new Command(param => DisplayDetails((Calendar)param)));

        public ICommand CloseDetailsCommand => closeDetailsCommand ?? (closeDetailsCommand = new Command(param => CloseDetails((Calendar)param)));

        public ICommand SendCommand => sendCommand ?? (sendCommand = new Command(async param => await SendAsync((List<ThumbContact>)param)));

        public ICommand DisplayAddedNamesCommand => displayAddedNamesCommand ?? (displayAddedNamesCommand = new Command(param => DisplayAddedNames((Calendar)param)));

        public ICommand CloseAddedNamesCommand => closeAddedNamesCommand ?? (closeAddedNamesCommand = new Command(param => CloseAddedNames((Calendar)param)));

        public ICommand DeleteAddedNamesCommand => deleteAddedNamesCommand ?? (deleteAddedNamesCommand = new Command(async param => await DeleteAddedNamesAsync((List<Detail>)param)));

        public ICommand TodayCommand => todayCommand ?? (todayCommand = new Command(async param => await DisplayDateAsync(DateTime.Today)));

        #endregion

        #region Properties

        public ObservableCollection<Calendar> Calendars { get; set; } 

        public Calendar SelectedDay
        {
            get => selectedDay;
            set => SetProperty(ref selectedDay, value);
        }

        public int CalendarIndex
        {
            get => calendarIndex;
            set => SetProperty(ref calendarIndex, value);
        }

        #endregion

        #region Methods

        internal void Initialize()
        {
            // Loading happens only when not busy and Calendars is empty, so repeated calls add no
            // duplicate days; if Calendars were null, null != 0 is true and the method also
            // returns.
            if (IsBusy || Calendars?.Count != 0)
            {
                return;
            }

            IsBusy = true;

            try
            {
                foreach (var calendar in Services.Calendar.Instance.Items)
                {
                    Calendars.Add(calendar);
                }

                // Days are matched on month and day only, so the stored year does not matter.
                SelectedDay = Calendars.FirstOrDefault(item => item.Date.Month == DateTime.Today.Month && item.Date.Day == DateTime.Today.Day);
                // With no match the index falls back to 0.
                CalendarIndex = (selectedDay != null) ? Calendars.IndexOf(selectedDay) : 0;

                // The badge shows the number of contacts attached to today's entry.
                DependencyService.Get<Services.INotificationService>().AddBadge(SelectedDay.Contacts.Count);
            }
            catch (Exception exception)
            {
            }
            finally
            {
                // IsBusy is cleared even after a failure, so a later call can try again while
                // Calendars is still empty.
                IsBusy = false;
            }
        }

        private async Task DisplayDateAsync(DateTime date)
        {
            // CalendarIndex is looked up from the returned entry, or set to 0 when the service
            // returns null.
            SelectedDay = await Services.Calendar.Instance.GetCalendarOfDayAsync(date);
            CalendarIndex = (selectedDay != null) ? Calendars.IndexOf(selectedDay) : 0;
        }

        private void DisplayDetails(Calendar calendar)
        {
            // The two flags are set as a pair so only one face of the card is visible.
            calendar.IsBackContentVisible = true;
            calendar.IsFrontContentVisible = false;
        }

        private void CloseDetails(Calendar calendar)
        {
            calendar.IsBackContentVisible = false;
            calendar.IsFrontContentVisible = true;
        }

        private async Task SendAsync(List<ThumbContact> contacts)
        {
            // The query is deferred; Count() and SelectMany each evaluate it again.
            var items = contacts.Where(contact => contact.IsSelected);
            if (items.Count() == 0)
            {
                return;
            }

            // Phone numbers of all selected contacts are flattened into one recipient list.
            var numbers = items.SelectMany(contact => contact.PhoneNumbers);
            
            try
            {
                // Any exception from opening the SMS composer ends the method without feedback.
                await Sms.ComposeAsync(new SmsMessage("Bonne fête !", numbers));
            }
            catch (FeatureNotSupportedException) { }
            catch (Exception)
            { }
        }

        private void OnFirstnameAdded(DateTime date)
        {
            // The service's entry for the date supplies the saints, including the newly added
            // name.
            var saintOfDay = Services.Calendar.Instance.GetSaintOfDay(date);
            var saints = saintOfDay?.Saints;
            if (saints == null)
            {
                return;
            }

            // The target day in Calendars is found by month and day.
            var item = Calendars.FirstOrDefault(day => day.Date.Month == date.Month && day.Date.Day == date.Day);
            foreach (var saint in saints)
            {
                // The case-insensitive check keeps a name that is already listed from being
                // inserted twice.
                if (!item.Saint.Saints.Any(detail => detail.Name.ToLower() == saint.Name.ToLower()))
                {
                    // Looks for the last name that sorts before the new one, ignoring case, and
                    // inserts the new name just after it; with none, the new name goes first.
                    var index = item.Saint.Saints.FindLastIndex(detail => string.Compare(detail.Name.ToLower(), saint.Name.ToLower()) < 0);
                    // With Anne and Marc listed, Luc gives index 0 and is inserted at 1; Aline
                    // gives -1 and goes first.
                    if (index == -1)
                    {
                        item.Saint.Saints.Insert(0, saint);
                    }
                    else
                    {
                        item.Saint.Saints.Insert(index + 1, saint);
                    }
                }
            }

            // Saints is a List, whose inserts raise no change event, so the view is told
            // explicitly.
            item.Saint.NotifySaintsChanged();
        }

        private async Task RefreshContactsAsync(DateTime date)
        {
            var contacts = await Services.Calendar.Instance.GetContactsForDateAsync(date);
            // Without contacts the method returns before updating the day or navigating.
            if (contacts == null)
            {
                return;
            }

            var item = Calendars.FirstOrDefault(day => day.Date.Month == date.Month && day.Date.Day == date.Day);
            item.Contacts = contacts;
            item.NotifyContactsChanged();

            // DisplayDate is also handled by this view model's own subscription, and the second
            // message asks for the calendar tab.
            MessagingCenter.Send((object)this, Constants.Messaging.DisplayDate, date);
            MessagingCenter.Send((object)this, Constants.Messaging.DisplayTabbedPage, Enumerations.Page.Calendar);
        }

        private void DisplayAddedNames(Calendar calendar)
        {
            calendar.IsBackAddedNamesContentVisible = true;
            calendar.IsFrontContentVisible = false;
        }

        private void CloseAddedNames(Calendar calendar)
        {
            calendar.IsBackAddedNamesContentVisible = false;
            calendar.IsFrontContentVisible = true;
        }

        /// <summary>
        /// This overload closes the added-names pane of the currently selected day.
        /// </summary>
        private void CloseAddedNames()
        {
            CloseAddedNames(selectedDay);
        }

        private async Task DeleteAddedNamesAsync(List<Detail> details)
        {
            // The date is normalized to 2012 in the same way AddViewModel does before it stores a
            // name.
            var date = new DateTime(2012, selectedDay.Date.Month, selectedDay.Date.Day);
            var items = details.Where(detail => detail.IsSelected);
            if (items.Count() == 0)
            {
                return;
            }

            // Only the names of selected details are passed; a false result leaves the local list
            // unchanged.
            var result = await Services.Calendar.Instance.DeleteAddedFirstnameAsync(items.Select(item => item.Name), date);
            if (!result)
            {
                return;
            }

            // Only entries flagged IsManualAdding are removed, and names are compared without
            // case, so a calendar-provided name with the same spelling stays.
            selectedDay.Saint.Saints.RemoveAll(detail => detail.IsManualAdding && items.Any(item => detail.Name.ToLower() == item.Name.ToLower()));

            // One deleted name gets the singular message, two or more the plural one.
            var message = (items.Count() > 1) ? "Les prénoms ont été supprimés avec succès" : "Le prénom a été supprimé avec succès";
            DependencyService
                .Get<Services.INotificationService>()
                .DisplayToast(message, Enumerations.NotificationDuration.Long);

            CloseAddedNames();

            // The refresh also navigates to the normalized date.
            await RefreshContactsAsync(date);

            // Both lists are notified so the view shows the removed names and the refreshed
            // contacts.
            selectedDay.NotifyContactsChanged();
            selectedDay.Saint.NotifySaintsChanged();
        }

        #endregion
    }
}
