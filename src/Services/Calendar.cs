/*
 * Loads a year of saint's-day entries from a bundled JSON file, merges in first names the user
 * added from a second JSON file, and matches device contacts against each day's names. LoadAsync
 * fills the shared list, attaches matching contacts to every day and writes a copy to a shared
 * file. The lookup methods then find a day by month and day only, so the year never matters.
 * NotifyAsync compares against a stored settings date to decide whether a day's feast is
 * announced. Adding or deleting a name changes the in-memory list and then rewrites the whole
 * additions file from every entry flagged as manually added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MIROVIO.Saints.Mobile.Models;
using Xamarin.Forms;

namespace MIROVIO.Saints.Mobile.Services
{     
    /// <summary>
    /// One object is reached through Instance, and its items list is the state that the lookup, add
    /// and delete methods read or change.
    /// </summary>
    public class Calendar
    {
        #region Fields

        /// <summary>
        /// Null until LoadAsync or the Items setter assigns it; GetCalendarOfDay, GetSaintOfDay and
        /// GetFirstnames return null or an empty list in that case.
        /// </summary>
        private List<Models.Calendar> items;
        /// <summary>
        /// Used by IsFirstnameFeast to split a contact's first name, so "Jean-Pierre" yields "jean"
        /// and "pierre".
        /// </summary>
        private char[] separators = new[] { ' ', '-' };
        private static Calendar instance;
        #endregion

        #region Properties

        /// <summary>
        /// Created on first read and kept in the static field for later calls.
        /// </summary>
        public static Calendar Instance => instance = instance ?? new Calendar();

        /// <summary>
        /// Last date for which a notification was built; NotifyAsync sets it and uses it as the
        /// fallback when no settings file can be read.
        /// </summary>
        public DateTime Date { get; set; }

        public bool AreContactsAuthorized { get; set; }

        public List<Models.Calendar> Items 
        { 
            get => items;
            set
            {
                if (items == value) return;
                items = value;
            }
        }

        /// <summary>
        /// Holds the detail AddFirstnameAsync just created and the date it asked for; left
        /// unchanged when the name was already present.
        /// </summary>
        public Tuple<Detail, DateTime> LastAddedFirstname { get; set; }
        #endregion

        public async Task LoadAsync(IEnumerable<Contact> contacts = null)
        {
            // Any failure is swallowed, so items may already be replaced while its contacts are
            // not yet attached.
            try
            {
                // GetAllItemsAsync returns an empty list rather than null when the calendar file
                // cannot be read.
                items = await GetAllItemsAsync();
                if (items == null) return;
                // Contacts are read once here and matched against every day, rather than being
                // fetched again for each entry.
                var thumbContacts = await GetContactsAsync(contacts);

                for (int i = 0; i < items.Count; i++)
                {
                    items[i].IsFrontContentVisible = true;
                    items[i].Contacts = GetContactsForCalendar(thumbContacts, items[i]);
                }
                // Runs after matching, so the shared copy includes each day's contacts.
                await UpdateSharedFileAsync();
            }
            catch
            {
                // ignored
            }
        }


        /// <summary>
        /// Count is -1 when the date is before the stored date, a bare count when the feast was
        /// already announced, there are no contacts or silent is set, and a full title and
        /// description otherwise. Example: stored 10 March; a call for 9 March gives -1, one for 10
        /// March gives a bare count, and one for 11 March with two matches stores 11 March and
        /// returns Count 2 with text.
        /// </summary>
        public async Task<Notification> NotifyAsync(DateTime date, IEnumerable<Contact> contacts, bool silent = false)
        {
            var notification = new Notification();
            try
            {
                // Without a settings file the stored date falls back to Instance.Date, which is
                // the default DateTime until a notification has been built.
                var applicationSettings = await Json.ReadJsonAsync<ApplicationSettings>(Constants.Miscellaneous.IsolatedStorageFilename) ?? new ApplicationSettings {Date = Instance.Date};
                if (date < applicationSettings.Date)
                {
                    notification.Count = - 1;
                    return notification;
                }
                var calendar = await Instance.GetCalendarOfDayAsync(date, contacts);
                if (calendar == null)
                {
                    return notification;
                }
                // The equality compares the full DateTime, time included, so a call for the same
                // day with a different time is not treated as already announced.
                if (applicationSettings.Date == date || calendar.Contacts == null || calendar.Contacts.Count == 0 || silent)
                {
                    notification.Count = calendar.Contacts != null ? calendar.Contacts.Count : 0;
                    return notification;
                }
                // Both the in-memory and the stored date move forward before the text is built, so
                // a second call for the same date returns only a count.
                applicationSettings.Date = Instance.Date = date;
                Json.WriteJson(Constants.Miscellaneous.IsolatedStorageFilename, applicationSettings);
                // Day and month names come from the current culture.
                var title = $"{date:dddd} {date:dd MMMM}";
                // Contact display names are sorted alphabetically and joined with commas.
                var description = $"N'oubliez pas la fête de {string.Join(", ", calendar.Contacts.Select(contact => contact.DisplayName).OrderBy(contact => contact))}";
                notification.Title = title;
                notification.Description = description;
                notification.Count = calendar.Contacts.Count;
            }
            catch
            {
                // ignored
            }
            return notification;
        }

        /// <summary>
        /// Returns null when no entry has this month and day, and an empty list when the entry
        /// exists but no contact matches.
        /// </summary>
        public async Task<List<ThumbContact>> GetContactsForDateAsync(DateTime date)
        {
            // No contacts are passed, so they are fetched again from the contact service, or from
            // MockContact when none is registered.
            var contacts = await GetContactsAsync();
            var calendar = items.FirstOrDefault(item => item.Date.Month == date.Month &&
                                                   item.Date.Day == date.Day);
            return calendar == null ? null : GetContactsForCalendar(contacts, calendar);
        }
      
        /// <summary>
        /// Builds a new list of the matching contacts, ordered by display name.
        /// </summary>
        private List<ThumbContact> GetContactsForCalendar(List<ThumbContact> contacts, Models.Calendar calendar)
        {
            return contacts.Where(contact => IsFirstnameFeast(calendar.Saint, contact.Firstname)).OrderBy(contact => contact.DisplayName).ToList();
        }
      
        /// <summary>
        /// Only the day's Saints details are compared, not its official Saint.Name. Each lowercased
        /// part of the first name is checked for an exact match, so "Marie-Anne" matches a day
        /// listing "Anne" but not one listing "Annette".
        /// </summary>
        private bool IsFirstnameFeast(Saint saint, string firstname)
        {
            if (string.IsNullOrWhiteSpace(firstname)) return false;
            var firstnames = firstname.ToLower().Split(separators);
            if (firstnames.Length == 0) return false;
            var saints = saint.Saints.Select(item => item.Name.ToLower());
            return firstnames.Any(value => saints.Contains(value));
        }

        /// <summary>
        /// Converts each Contact into a ThumbContact, reading from the contact service when no
        /// contacts are supplied; a null source gives an empty list.
        /// </summary>
        private async Task<List<ThumbContact>> GetContactsAsync(IEnumerable<Contact> contacts = null)
        {
            // Tells subscribers to show the loading-contacts message before the slow read starts.
            MessagingCenter.Send((object) this, Constants.Messaging.ActivityIndicatorMessage, Constants.Message.LoadingContactsMessage);
            contacts = contacts ?? await (DependencyService.Get<IContactService>() ?? new MockContact()).GetContactsAsync();
            var thumbContacts = new List<ThumbContact>();
            if (contacts == null) return thumbContacts;
            foreach (var contact in contacts)
            {
                thumbContacts.Add(new ThumbContact
                {
                    Id = contact.Id,
                    Firstname = contact.Firstname,
                    Name = contact.Lastname,
                    Image = contact.Image,
                    PhoneNumbers = contact.PhoneNumbers,
                    EmailAddresses = contact.Emails
                });
            }
            return thumbContacts;
        }

        /// <summary>
        /// When the calendar file is missing the result is empty and the stored additions are not
        /// read into any entry.
        /// </summary>
        private async Task<List<Models.Calendar>> GetAllItemsAsync()
        {
            MessagingCenter.Send((object) this, Constants.Messaging.ActivityIndicatorMessage, Constants.Message.LoadingCalendarMessage);
            var items = new List<Models.Calendar>();
            var originalItems = await Json.ReadJsonAsync<List<Models.Calendar>>(Constants.Calendar.CalendarFile);
            var addings = await Json.ReadJsonAsync<List<Adding>>(Constants.Calendar.AddingCalendarFile);
            if (originalItems != null)
            {
                AddAddings(ref originalItems, addings);
                items.AddRange(originalItems);
            }
            return items;
        }

        /// <summary>
        /// Each stored addition goes into the first entry with the same month and day unless that
        /// day already lists the name, compared case-insensitively. Additions for a date with no
        /// entry are dropped. The IsManualAdding flag is what lets SaveAddingsAsync write them
        /// back.
        /// </summary>
        private void AddAddings(ref List<Models.Calendar> items, List<Adding> addedItems)
        {
            if (addedItems == null) return;
            foreach (var item in addedItems)
            {
                var day = items.FindIndex(original => original.Date.Month == item.Month && original.Date.Day == item.Day);
                if (day != -1 && items[day].Saint.Saints.Count(saint => saint.Name.ToLower() == item.Name.ToLower()) == 0)
                {
                    items[day].Saint.Saints.Add(new Detail {Name = item.Name, StringGender = item.Gender, IsManualAdding = true});
                }
            }
        }

        /// <summary>
        /// Loads the list on first use, then matches month and day only, so 14 February 2020 and 14
        /// February 2031 return the same entry; null when there is no match or loading fails.
        /// </summary>
        public async Task<Models.Calendar> GetCalendarOfDayAsync(DateTime date)
        {
            Models.Calendar calendar = null;
            try
            {
                if (items == null)
                {
                    await LoadAsync();
                }
                if (items != null)
                    calendar = items.FirstOrDefault(item => item.Date.Month == date.Month &&
                                                            item.Date.Day == date.Day);
            }
            catch
            {
                // ignored
            }
            return calendar;
        }

        /// <summary>
        /// Unlike the single-argument overload, this one recomputes the entry's Contacts from the
        /// given contacts, or from the contact service when null. After a first load this means
        /// contacts are read twice.
        /// </summary>
        public async Task<Models.Calendar> GetCalendarOfDayAsync(DateTime date, IEnumerable<Contact> contacts)
        {
            Models.Calendar calendar = null;
            try
            {
                if (items == null)
                {
                    await LoadAsync(contacts);
                }
                if (items != null)
                    calendar = items.FirstOrDefault(item => item.Date.Month == date.Month &&
                                                            item.Date.Day == date.Day);
                if (calendar != null)
                {
                    var thumbContacts = await GetContactsAsync(contacts);
                    calendar.Contacts = GetContactsForCalendar(thumbContacts, calendar);
                }
            }
            catch
            {
                // ignored
            }
            return calendar;
        }

        /// <summary>
        /// Never loads the list; returns null until LoadAsync has run.
        /// </summary>
        public Models.Calendar GetCalendarOfDay(DateTime date)
        {
            Models.Calendar calendar = null;
            try
            {
                if (items != null)
                    calendar = items.FirstOrDefault(item => item.Date.Month == date.Month &&
                                                     item.Date.Day == date.Day);
            }
            catch
            {
                // ignored
            }
            return calendar;
        }

        /// <summary>
        /// Returns null when the list is not loaded or no entry has this month and day.
        /// </summary>
        public Saint GetSaintOfDay(DateTime date)
        {
            var calendar = items?.FirstOrDefault(item => item.Date.Month == date.Month &&
                                               item.Date.Day == date.Day);
            return calendar?.Saint;
        }

        /// <summary>
        /// Produces the official name with its gender prefix, the other names sorted and
        /// comma-joined, and the special day for this year's date. A null calendar gives today's
        /// date in saintOfDay and leaves the other two outputs empty.
        /// </summary>
        public void GetCalendarSaints(Models.Calendar calendar, out string saintOfDay, out string saints, out string specialDay)
        {
            saintOfDay = saints = specialDay = string.Empty;
            try
            {
                if (calendar != null)
                {
                    saintOfDay = $"{GetStringGender(calendar.Saint.Gender)} {calendar.Saint.Name}";
                    saints = string.Join(", ", calendar.Saint.Saints.Select(saint => saint.Name)
                        .OrderBy(saint => saint));
                    // The entry is moved to the current year; for 29 February in a non-leap year
                    // the constructor throws, which is caught, leaving specialDay empty while
                    // saintOfDay and saints are already set.
                    var dayOfDate = new DateTime(DateTime.Today.Year, calendar.Date.Month, calendar.Date.Day);
                    specialDay = Day.Instance.GetSpecialDay(dayOfDate);
                }
                else
                {
                    saintOfDay = DateTime.Today.ToString("dd/MM/yyyy");
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Any gender other than Male or Female maps to the undefined text.
        /// </summary>
        private string GetStringGender(Gender gender)
        {
            switch (gender)
            {
                case Gender.Male:
                    return Constants.Gender.StringGenderMale;
                case Gender.Female:
                    return Constants.Gender.StringGenderFemale;
                default:
                    return Constants.Gender.StringGenderUndefined;
            }
        }

        /// <summary>
        /// Special days from Day are checked first, then official saint names, then the other
        /// listed names. The first match in list order wins, and its stored Date, including its
        /// year, is returned. DateTime.MinValue means nothing was found, or that name was null and
        /// the exception was caught.
        /// </summary>
        public DateTime GetDateTimeForName(string name)
        {
            try
            {
                var lowerName = name.ToLower().Trim();
                var specialDate = Day.Instance.GetSpecialDate(lowerName);
                if (specialDate != DateTime.MinValue)
                {
                    return specialDate;
                }
                var calendars = items.Where(item => item.Saint.Name.ToLower() == lowerName);
                if (calendars != null && calendars.Count() > 0)
                {
                    return calendars.First().Date;
                }
                var calendarsWithOtherNames = items.Where(item => item.Saint.Saints != null && item.Saint.Saints.Count(t => t.Name.ToLower() == lowerName) != 0);
                if (calendarsWithOtherNames != null && calendarsWithOtherNames.Count() > 0)
                {
                    return calendarsWithOtherNames.First().Date;
                }
            }
            catch
            {
                // ignored
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// Names are lowercased, trimmed and unique. With onlyOfficial set, only the official name
        /// is returned. Otherwise each other name is split on " ou ", " et " and commas, so "Pierre
        /// et Paul" adds "pierre" and "paul", and the list is sorted.
        /// </summary>
        public List<string> GetNamesFromCalendar(Models.Calendar calendar, bool onlyOfficial = false)
        {
            // These separators are case-sensitive and are applied before lowercasing, so " OU "
            // does not split a name.
            var separators = new string[] { " ou ", " et ", "," };
            var names = new List<string>();
            if (!string.IsNullOrEmpty(calendar.Saint.Name.Trim()))
            {
                AddName(ref names, calendar.Saint.Name);
            }
            if (onlyOfficial)
                return names;
            if (calendar.Saint.Saints != null)
            {
                foreach (var saint in calendar.Saint.Saints)
                {
                    var subNames = saint.Name.Split(separators, StringSplitOptions.RemoveEmptyEntries);
                    AddNames(ref names, subNames);
                }
            }
            names.Sort(CompareNames);
            return names;
        }

        /// <summary>
        /// String.CompareTo uses the current culture, so the sort order follows culture rules
        /// rather than raw character codes.
        /// </summary>
        private int CompareNames(string x, string y)
        {
            return x.CompareTo(y);
        }

        /// <summary>
        /// Trimming and lowercasing come before the duplicate check, so "Anne" and " anne" are
        /// stored once.
        /// </summary>
        private void AddName(ref List<string> names, string item)
        {
            var lowerItem = item.ToLower().Trim();
            if (!names.Contains(lowerItem))
            {
                names.Add(lowerItem);
            }
        }

        private void AddNames(ref List<string> names, string[] items)
        {
            foreach (var item in items)
            {
                AddName(ref names, item);
            }
        }

        /// <summary>
        /// Joins the names from every day, adds the four special-day names, and removes duplicates
        /// while keeping first-seen order. Returns an empty list, without the special names, when
        /// the list is not loaded.
        /// </summary>
        public List<string> GetFirstnames(bool onlyOfficial)
        {
            List<string> names = new List<string>();
            if (items == null) return names;
            foreach (var calendar in items)
            {
                names.AddRange(GetNamesFromCalendar(calendar, onlyOfficial));
            }
            names.Add(Constants.Day.FatherDay);
            names.Add(Constants.Day.GrandFatherDay);
            names.Add(Constants.Day.GrandMotherDay);
            names.Add(Constants.Day.MotherDay);
            return names.Distinct().ToList();
        }

        /// <summary>
        /// Returns false for a blank name, a date with no entry, or a failure. It saves and returns
        /// true even when the name was already listed and nothing was added.
        /// </summary>
        public async Task<bool> AddFirstnameAsync(string firstname, DateTime date, bool isMale)
        {
            var result = false;
            if (string.IsNullOrWhiteSpace(firstname)) return result;
            var calendar = items.FirstOrDefault(item =>
            {
                if (item.Date.Month == date.Month)
                {
                    if (item.Date.Day == date.Day)
                    {
                        // An entry whose Date is exactly DateTime.MinValue is skipped even though
                        // it falls on 1 January.
                        return item.Date != DateTime.MinValue;
                    }
                }

                return false;
            });
            if (calendar == null) return result;
            var day = items.IndexOf(calendar);
            if (day == -1) return result;
            try
            {
                if (items.ElementAt(day).Saint.Saints.Count(item => item.Name.ToLower() == firstname.ToLower()) == 0)
                {
                    // Only the first character is upper-cased and the rest is kept as typed: "jean
                    // PAUL" becomes "Jean PAUL".
                    var name = char.ToUpper(firstname[0]) + firstname.Remove(0, 1);
                    var saint = new Detail { Name = name, IsManualAdding = true, StringGender = isMale ? Constants.Gender.GenderMale : Constants.Gender.GenderFemale};
                    items.ElementAt(day).Saint.Saints.Add(saint);
                    LastAddedFirstname = new Tuple<Detail, DateTime>(saint, date);
                }
                await SaveAddingsAsync();
                result = true;
            }
            catch
            {
                // ignored
            }
            return result;
        }

        /// <summary>
        /// Removes only manually added details whose name matches any given name
        /// case-insensitively, so official names stay. It returns true even when nothing was
        /// removed.
        /// </summary>
        public async Task<bool> DeleteAddedFirstnameAsync(IEnumerable<string> names, DateTime date)
        {
            var result = false;
            if (names == null || names.Count() == 0) return result;
            var calendar = items.FirstOrDefault(item =>
            {
                if (item.Date.Month == date.Month)
                {
                    if (item.Date.Day == date.Day)
                    {
                        return item.Date != DateTime.MinValue;
                    }
                }

                return false;
            });
            if (calendar == null) return result;
            var day = items.IndexOf(calendar);
            if (day == -1) return result;
            try
            {
                items.ElementAt(day).Saint.Saints.RemoveAll(item => item.IsManualAdding && names.Any(name => item.Name.ToLower() == name.ToLower()));
                await SaveAddingsAsync();
                result = true;
            }
            catch
            {
                // ignored
            }
            return result;
        }

        /// <summary>
        /// Rebuilds the whole additions file from the flagged details of every entry, storing month
        /// and day only. A deleted name therefore disappears by being left out, and an empty list
        /// is written when no additions remain.
        /// </summary>
        private async Task SaveAddingsAsync()
        {
            try
            {
                var addedItems = new List<Adding>();
                var calendars = items.Where(item => item.Saint.Saints.Any(saint => saint.IsManualAdding)).ToList();
                foreach (var calendar in calendars)
                {
                    var manualItems = calendar.Saint.Saints.Where(saint => saint.IsManualAdding);
                    foreach (var manualItem in manualItems)
                    {
                        addedItems.Add(new Adding
                        {
                            Name = manualItem.Name, 
                            Gender = manualItem.StringGender,
                            Month = calendar.Date.Month,
                            Day = calendar.Date.Day
                        });
                    }
                }
                Json.WriteJson(Constants.Calendar.AddingCalendarFile, addedItems);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Removes the flagged details from memory and deletes the additions file from the app data
        /// directory, so neither the current session nor the next load keeps them.
        /// </summary>
        public async Task ClearAddingsAsync()
        {
            try
            {
                var path = System.IO.Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, Constants.Calendar.AddingCalendarFile);
                for (int i = 0; i < items.Count; i++)
                {
                    items[i].Saint.Saints.RemoveAll(detail => detail.IsManualAdding);
                }
                if (System.IO.File.Exists(path))
                {
                    System.IO.File.Delete(path);
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Serializes the whole list, including attached contacts, to the shared calendar file
        /// through the registered file service, or MockFile when none is registered; in this class
        /// only LoadAsync calls it.
        /// </summary>
        private async Task UpdateSharedFileAsync()
        {
            var fileService = DependencyService.Get<IFileService>() ?? new MockFile();
            var json = Json.Convert(items);
            await fileService.WriteSharedFileAsync(Constants.Sharing.CalendarFile, json);
        }
    }
}
