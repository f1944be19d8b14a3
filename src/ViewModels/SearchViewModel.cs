/*
 * Builds a grouped, alphabetized list of first names from the Calendar service and turns a chosen
 * or typed name into a date to show. Search asks the service for the name's date and, when one is
 * found, sends DisplayDate and DisplayTabbedPage so the calendar tab moves to that day. Setting
 * SelectedFirstname, SearchCommand with a string and SelectFirstnameCommand with a Firstname all
 * lead into Search.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using MIROVIO.Saints.Mobile.Enumerations;
using MIROVIO.Saints.Mobile.Models;
using MIROVIO.Saints.Mobile.Services;
using Xamarin.Forms;

namespace MIROVIO.Saints.Mobile.ViewModels
{
    public class SearchViewModel : BaseViewModel
    {
        #region Fields

        private ObservableCollection<Grouping<string, Firstname>> firstnames;

        private ICommand searchCommand;
        private ICommand selectFirstnameCommand;

        private string firstname;
        private string selectedFirstname;
        private DateTime selectedDate;

        #endregion

        #region Constructors

        public SearchViewModel()
        {
            Title = "Accueil";

            Firstnames = new ObservableCollection<Grouping<string, Firstname>>();
        }
        #endregion

        #region Properties

        public ObservableCollection<Grouping<string, Firstname>> Firstnames
        {
            get => firstnames;
            set => SetProperty(ref firstnames, value);
        }

        public string Firstname
        {
            get => firstname;
            set => SetProperty(ref firstname, value);
        }

        public DateTime SelectedDate
        {
            get => selectedDate;
            set => SetProperty(ref selectedDate, value);
        }

        public string SelectedFirstname
        {
            get => selectedFirstname;
            set
            {
                // Search runs only when SetProperty returns true, so assigning the current value
                // again does nothing.
                if (SetProperty(ref selectedFirstname, value))
                {
                    Search(value);
                }
            }
        }

        #endregion

        #region Commands

        public ICommand SearchCommand => searchCommand ?? (searchCommand = new Command(param =>
        {
            // A null parameter is ignored; any other value is cast to string.
            if (param == null)
            {
                return;
            }

            Search((string)param);
        }));

        public ICommand SelectFirstnameCommand => selectFirstnameCommand ?? (selectFirstnameCommand = new Command(param =>
        {
            if (param == null)
            {
                return;
            }

            // The selected item's Name is searched in the same way as typed text.
            Search(((Firstname)param).Name);
        }));

        #endregion

        #region Methods

        internal void Initialize()
        {
            // The current collection is emptied, then replaced by a new one whose setter raises
            // the change.
            firstnames.Clear();

            // Names are sorted before grouping; GroupBy keeps the order of first appearance, so
            // both the groups and the names inside each group stay alphabetical.
            var items = Services.Calendar.Instance.GetFirstnames(false)
                .ConvertAll(new Converter<string, Firstname>(ConvertFirstname))
                .OrderBy(firstname => firstname.Name)
                .GroupBy(firstname => firstname.NameSort)
                .Select(firstnameGroup => new Grouping<string, Firstname>(firstnameGroup.Key, firstnameGroup));
                
            Firstnames = new ObservableCollection<Grouping<string, Firstname>>(items);
        }

        private Firstname ConvertFirstname(string name)
        {
            return new Firstname(name);
        }

        private void Search(string firstname)
        {
            // A blank name causes no lookup.
            if (string.IsNullOrWhiteSpace(firstname))
            {
                return;
            }

            var date = Services.Calendar.Instance.GetDateTimeForName(firstname);
            SearchDate(date);
        }

        private void SearchDate(DateTime date)
        {
            // DateTime.MinValue means the service found no date, so no message is sent.
            if (date == DateTime.MinValue)
            {
                return;
            }

            MessagingCenter.Send((object)this, Constants.Messaging.DisplayDate, date);
            MessagingCenter.Send((object)this, Constants.Messaging.DisplayTabbedPage, Enumerations.Page.Calendar);
        }

        #endregion
    }
}
