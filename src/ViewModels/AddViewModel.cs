/*
 * Collects a first name, a date within the current year and a gender flag, and registers the name
 * with the Calendar service singleton when AddCommand runs. On success it shows a toast and sends
 * the year-normalized date on the AddFirstname message, which HomeViewModel handles by merging the
 * name into that day and refreshing its contacts.
 */
using MIROVIO.Saints.Mobile.Enumerations;
using MIROVIO.Saints.Mobile.Services;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace MIROVIO.Saints.Mobile.ViewModels
{
    public class AddViewModel : BaseViewModel
    {
        #region Fields

        private ICommand addCommand;

        private DateTime minimumDate;
        private DateTime maximumDate;

        private DateTime date;
        private string firstname;
        private bool male;

        #endregion

        #region Constructors

        public AddViewModel()
        {
            Title = "Accueil";

            Date = DateTime.Today;
            // The picker is bounded to January 1 through December 31 of the current year, so only
            // month and day carry meaning.
            MinimumDate = new DateTime(DateTime.Today.Year, 1, 1);
            MaximumDate = new DateTime(DateTime.Today.Year, 12, 31);
        }

        #endregion

        #region Properties

        public string Firstname
        {
            get => firstname;
            set => SetProperty(ref firstname, value);
        }

        public DateTime Date
        {
            get => date;
            set => SetProperty(ref date, value);
        }

        public DateTime MinimumDate
        {
            get => minimumDate;
            set => SetProperty(ref minimumDate, value);
        }

        public DateTime MaximumDate
        {
            get => maximumDate;
            set => SetProperty(ref maximumDate, value);
        }

        public bool IsMale
        {
            get => male;
            set => SetProperty(ref male, value);
        }


        #endregion

        #region Commands

        public ICommand AddCommand => addCommand ?? (addCommand = new Command(async param => await AddAsync()));

        #endregion

        #region Methods

        internal void Initialize()
        {

        }

        private async Task AddAsync()
        {
            // A blank or whitespace name returns silently, with no toast and no message.
            if (string.IsNullOrWhiteSpace(firstname))
            {
                return;
            }

            // The year is replaced by 2012, a leap year, so February 29 can be built; a picked
            // 2023-03-15 becomes 2012-03-15.
            var adjustedDate = new DateTime(2012, date.Date.Month, date.Date.Day);

            var result = await Calendar.Instance.AddFirstnameAsync(firstname, adjustedDate, male);
            // On a false result nothing is shown and no message is sent.
            if (result)
            {
                DependencyService
                    .Get<Services.INotificationService>()
                    .DisplayToast("Le prénom a été ajouté avec succès", Enumerations.NotificationDuration.Long);

                // Subscribers receive the 2012 date, not the picked one.
                MessagingCenter.Send((object)this, Constants.Messaging.AddFirstname, adjustedDate);
            }

        }
        #endregion
    }
}
