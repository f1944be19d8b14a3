/*
 * These tests call the calendar, day, settings, encryption, serializer, converter and
 * raw-notification services directly, most of them inside a Session so that the app's folder and
 * contacts are set up. They fix the rules that the screen tests rest on. These include feast dates
 * and family feasts, matching of compound first names, deduplication of added names, and the
 * notification rules for silent calls and for days without contacts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using MIROVIO.Saints.Mobile.Converters;
using MIROVIO.Saints.Mobile.Enumerations;
using MIROVIO.Saints.Mobile.Models;
using MIROVIO.Saints.Mobile.Serializers;
using MIROVIO.Saints.Mobile.Services;
using Xamarin.Forms;
using Xunit;
using Calendar = MIROVIO.Saints.Mobile.Services.Calendar;

namespace Saints.Mobile.Tests
{
    /// <summary>
    /// The jobs that the platform or the app calls, and the rules that the jobs rest on.
    /// </summary>
    public class ServiceTests
    {
        /// <summary>
        /// 2012 is a leap year, so its 29 June also serves as the key day of a 366-day calendar.
        /// </summary>
        private static readonly DateTime PierreEtPaul = new DateTime(2012, 6, 29);

        [Fact]
        public void WidgetFileHoldsTheDaysWithTheirContacts()
        {
            using var session = new Session(("Pierre", new[] { "1" }));

            var file = Path.Combine(session.Folder, "group.com.MIROVIO.Saints-Mobile", "widgetcalendar.json");
            var days = JsonDocument.Parse(File.ReadAllText(file)).RootElement;
            // One entry for each day of a leap year, with dates in the year 2012.
            Assert.Equal(366, days.GetArrayLength());
            var day = days.EnumerateArray().Single(item => item.GetProperty("date").GetString() == "2012-06-29");
            Assert.Equal("Pierre", day.GetProperty("contacts")[0].GetProperty("firstname").GetString());

            Calendar.Instance.GetCalendarSaints(Calendar.Instance.GetCalendarOfDay(PierreEtPaul), out var saintOfDay, out var saints, out var specialDay);
            // The saint line, the names sorted and joined with ", ", and an empty special day when
            // there is no family feast.
            Assert.Equal(("Saint Pierre", "Paul, Pierre", ""), (saintOfDay, saints, specialDay));

            Day.Instance.GetMotherDay(DateTime.Today.Year, out var motherDay);
            Calendar.Instance.GetCalendarSaints(Calendar.Instance.GetCalendarOfDay(motherDay), out _, out _, out specialDay);
            Assert.Equal("Fête des mères", specialDay);
            Calendar.Instance.GetCalendarSaints(Calendar.Instance.GetCalendarOfDay(new DateTime(2012, 12, 13)), out saintOfDay, out _, out _);
            Assert.Equal("Sainte Lucie", saintOfDay);

            // With no day given, the saint line falls back to today's date as dd/MM/yyyy, and the
            // names are empty.
            Calendar.Instance.GetCalendarSaints(null, out saintOfDay, out saints, out _);
            Assert.Equal((DateTime.Today.ToString("dd/MM/yyyy"), ""), (saintOfDay, saints));

            var serializer = SerializerManager.Instance.GetSerializer(SerializationMode.Json);
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            // Under en-US, 29/06 would be month 29, so this passing shows that dates are read as
            // day/month/year whatever the culture.
            var contact = serializer.Deserialize<ThumbContact>("{\"date\":\"29/06/2012\"}");
            Assert.Equal(PierreEtPaul, contact.Date);
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            // Under de-DE, whose date separator is a dot, the output still uses slashes, escaped
            // as \/ in JSON.
            Assert.Contains("29\\/06\\/2012", serializer.Serialize(contact));
        }

        [Fact]
        public void SettingsAreReadFromTheBundledFile()
        {
            using var session = new Session();
            var before = SettingsService.Instance.Configuration;

            SettingsService.Instance.LoadAsync().Wait();

            Assert.NotNull(SettingsService.Instance.Configuration);
            // Loading builds a new configuration object rather than filling the old one.
            Assert.NotSame(before, SettingsService.Instance.Configuration);

            // 300 copies of accented letters and an emoji, which takes a surrogate pair, check a
            // long non-ASCII round trip.
            var text = string.Concat(Enumerable.Repeat("Œdipe et Zoé 🎂, ", 300));
            Assert.Equal(text, EncryptionService.Instance.Decrypt(EncryptionService.Instance.Encrypt(text)));
        }

        [Fact]
        public void DayRulesGiveHolidaysWeekendsAndFamilyFeasts()
        {
            var day = Day.Instance;
            Assert.True(day.IsPublicHoliday(new DateTime(2026, 7, 14)));
            // Easter 2026 is 5 April, so 6 April is Easter Monday, 14 May is Ascension and 25 May
            // is Whit Monday. 7 April is an ordinary Tuesday.
            Assert.True(day.IsPublicHoliday(new DateTime(2026, 4, 6)));
            Assert.True(day.IsPublicHoliday(new DateTime(2026, 5, 14)));
            Assert.True(day.IsPublicHoliday(new DateTime(2026, 5, 25)));
            Assert.False(day.IsPublicHoliday(new DateTime(2026, 4, 7)));
            // 13 December 2026 is a Sunday and 14 December a Monday.
            Assert.True(day.IsPublicHolidayOrWeekEnd(new DateTime(2026, 12, 13)));
            Assert.False(day.IsPublicHolidayOrWeekEnd(new DateTime(2026, 12, 14)));

            Assert.Equal("Fête des mères", day.GetSpecialDay(new DateTime(2026, 5, 31)));
            // In 2020, the last Sunday of May, 31 May, was Whit Sunday, and the test expects
            // mother's day on 7 June instead.
            Assert.Equal("Fête des mères", day.GetSpecialDay(new DateTime(2020, 6, 7)));
            Assert.Equal("", day.GetSpecialDay(new DateTime(2020, 5, 31)));
            // 21 June 2026 is the third Sunday of June, 1 March the first Sunday of March, and 4
            // October the first Sunday of October.
            Assert.Equal("Fête des pères", day.GetSpecialDay(new DateTime(2026, 6, 21)));
            Assert.Equal("Fête des grands-mères", day.GetSpecialDay(new DateTime(2026, 3, 1)));
            Assert.Equal("Fête des grands-pères", day.GetSpecialDay(new DateTime(2026, 10, 4)));
            Assert.Equal("", day.GetSpecialDay(DateTime.MinValue));
        }

        [Fact]
        public void ClearingAddingsRemovesEveryAddedNameAndTheFile()
        {
            using var session = new Session();
            Assert.True(Calendar.Instance.AddFirstnameAsync("Zoé", PierreEtPaul, false).Result);
            Assert.True(File.Exists(Path.Combine(session.Folder, "adding.json")));

            Calendar.Instance.ClearAddingsAsync().Wait();

            // Every added name is removed, not just one, and the additions file is deleted rather
            // than emptied.
            Assert.DoesNotContain(Calendar.Instance.Items, item => item.Saint.Saints.Any(detail => detail.IsManualAdding));
            Assert.False(File.Exists(Path.Combine(session.Folder, "adding.json")));
        }

        [Fact]
        public void ConvertersGiveWhatTheirSummariesSay()
        {
            // Converters are called with the invariant culture, so a parameter such as "0.2"
            // parses with a dot.
            object Convert(IValueConverter converter, object value, object parameter = null) => converter.Convert(value, typeof(object), parameter, CultureInfo.InvariantCulture);

            Assert.Equal(1.0, Convert(new BooleanToOpacityConverter(), true));
            // A null value gives the default opacity 0.4. A negative parameter is ignored for that
            // same default.
            Assert.Equal(.4, Convert(new BooleanToOpacityConverter(), null));
            Assert.Equal(.2, Convert(new BooleanToOpacityConverter(), false, "0.2"));
            Assert.Equal(.4, Convert(new BooleanToOpacityConverter(), false, "-0.5"));
            Assert.Equal(.2, Convert(new BooleanToReverseOpacityConverter(), true, "0.2"));
            // The string "true" is not a bool, so it is not taken as true and gives full opacity.
            Assert.Equal(1.0, Convert(new BooleanToReverseOpacityConverter(), "true"));
            Assert.Equal(true, Convert(new BooleanToReverseValueConverter(), null));
            Assert.Equal(false, ((IValueConverter)new BooleanToReverseValueConverter()).ConvertBack(true, typeof(bool), null, CultureInfo.InvariantCulture));
            Assert.Equal(true, Convert(new CalendarContentTypeToVisibilityConverter(), CalendarContentType.Details, "Details"));
            // A parameter that names no content type is expected to give true, and no parameter
            // gives false.
            Assert.Equal(true, Convert(new CalendarContentTypeToVisibilityConverter(), CalendarContentType.Front, "Unknown"));
            Assert.Equal(false, Convert(new CalendarContentTypeToVisibilityConverter(), CalendarContentType.Adding));
            Assert.Equal(true, Convert(new CountToVisibilityConverter(), 2));
            // Only an int count counts. The same count as a long gives false.
            Assert.Equal(false, Convert(new CountToVisibilityConverter(), 2L));
            // Names are sorted before joining. A value that is not a list of details gives an
            // empty string.
            Assert.Equal("Anne, Marie", Convert(new DetailsToStringConverter(), new List<Detail> { new Detail { Name = "Marie" }, new Detail { Name = "Anne" } }));
            Assert.Equal("", Convert(new DetailsToStringConverter(), "Marie"));
        }

        [Fact]
        public void CompoundFirstnamesMatchTheDaysOfEachPart()
        {
            // The two compound names have two parts each, so the test expects four days with
            // exactly one contact apiece. The empty first name must match no day.
            using var session = new Session(("Jean-Pierre", new[] { "1" }), ("marie claire", new[] { "2" }), ("", new[] { "3" }));

            Assert.Single(Calendar.Instance.GetCalendarOfDay(PierreEtPaul).Contacts);
            Assert.Single(Calendar.Instance.GetCalendarOfDay(new DateTime(2012, 12, 27)).Contacts);
            Assert.Single(Calendar.Instance.GetCalendarOfDay(new DateTime(2012, 8, 11)).Contacts);
            Assert.Single(Calendar.Instance.GetCalendarOfDay(new DateTime(2012, 8, 15)).Contacts);
            Assert.Empty(Calendar.Instance.GetCalendarOfDay(new DateTime(2012, 6, 24)).Contacts);
        }

        [Fact]
        public void NamesAreNeverDoubled()
        {
            using var session = new Session();
            // This list is held from before the adds and is expected to show them, so adds change
            // the day's own list.
            var saints = Calendar.Instance.GetCalendarOfDay(PierreEtPaul).Saint.Saints;

            // An existing name in another case still returns true but is not doubled. A new name
            // is stored capitalised, and its upper-case repeat is skipped.
            Assert.True(Calendar.Instance.AddFirstnameAsync("paul", PierreEtPaul, true).Result);
            Assert.True(Calendar.Instance.AddFirstnameAsync("zoé", PierreEtPaul, false).Result);
            Assert.True(Calendar.Instance.AddFirstnameAsync("ZOÉ", PierreEtPaul, false).Result);
            Assert.Equal(new[] { "Pierre", "Paul", "Zoé" }, saints.Select(detail => detail.Name));

            // The file holds Zoé twice in two cases, plus a name the day already has. Reloading it
            // must still give each name once.
            File.WriteAllText(Path.Combine(session.Folder, "adding.json"), "[{\"day\":29,\"month\":6,\"name\":\"Zoé\",\"gender\":\"F\"},{\"day\":29,\"month\":6,\"name\":\"zoé\",\"gender\":\"F\"},{\"day\":29,\"month\":6,\"name\":\"pierre\",\"gender\":\"M\"}]");
            session.Restart();
            Assert.Equal(new[] { "Pierre", "Paul", "Zoé" }, Calendar.Instance.GetCalendarOfDay(PierreEtPaul).Saint.Saints.Select(detail => detail.Name));
        }

        [Fact]
        public void NotificationRulesForSilentCallsAndDaysWithoutContacts()
        {
            using var session = new Session(("Pierre", new[] { "1" }));

            // A silent call counts the day's contacts but does not write saints.conf.
            Assert.Equal(1, Calendar.Instance.NotifyAsync(new DateTime(2033, 6, 29), null, true).Result.Count);
            Assert.False(File.Exists(Path.Combine(session.Folder, "saints.conf")));
            Assert.NotEmpty(Calendar.Instance.NotifyAsync(new DateTime(2033, 6, 29), null).Result.Title);
            var none = Calendar.Instance.NotifyAsync(new DateTime(2033, 7, 1), null).Result;
            // A day with no contact gives no title and a count of 0.
            Assert.Equal((null, 0), (none.Title, none.Count));
        }

        [Fact]
        public void RawMessagesAreDecodedByType()
        {
            using var session = new Session();
            var service = RawNotificationService.Instance;

            // An empty message decodes to null, and a null message processes to a count of 0.
            Assert.Null(service.Decode(""));
            Assert.Equal(0, service.ProcessAsync(null, null).Result.Count);
            Assert.Equal(RawNotificationType.Badge, service.Decode("{\"Type\":1,\"Badge\":{\"Count\":2}}").Type);
            Assert.Equal(new DateTime(2033, 6, 29), service.Decode("{\"Type\":2,\"Date\":{\"date\":\"2033-06-29\"}}").Date.Date);
            var empty = service.ProcessAsync("{\"Type\":0,\"Message\":{}}", null).Result;
            // A message of type 0 with no fields gives no title or description, and the count -1
            // leaves the badge alone.
            Assert.Equal((null, null, -1), (empty.Title, empty.Description, empty.Count));
        }
    }
}
