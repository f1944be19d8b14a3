/*
 * Each test starts a Session from contacts given as a first name and their phone numbers, drives
 * it with text commands such as tap, type, date, swipe, notify, sleep, resume and push, then
 * checks the text of the screen or of the console. On screens, each usable element carries a #N
 * number for that screen only, so tests look elements up by their text with Tap or Find rather
 * than fixing numbers. Contacts are expected to show with the surname Test.
 */
using System;
using System.Globalization;
using System.IO;
using MIROVIO.Saints.Mobile.Models;
using MIROVIO.Saints.Mobile.Services;
using Xunit;

namespace Saints.Mobile.Tests
{
    /// <summary>
    /// The jobs as a user runs them from the start command.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// Card dates use French month names, so expected dates are built with this culture.
        /// </summary>
        private static readonly CultureInfo French = new CultureInfo("fr-FR");

        /// <summary>
        /// Two-digit day and full month name, so 29 June 2030 gives "29 juin".
        /// </summary>
        private static string DisplayDay(DateTime date) => date.ToString("dd MMMM", French);

        [Fact]
        public void StartShowsTheSplashThenTodaysCard()
        {
            // Today is read once, and the contact is named after today's first name so that
            // exactly one contact celebrates today.
            var today = DateTime.Today;
            using var session = new Session((Session.NamesOf(today)[0], new[] { "0600000001" }));

            Assert.Contains("LES FETES DU JOUR", session.Output);
            Assert.Contains("v1.0.0.0", session.Output);
            Assert.Contains("Chargement du calendrier", session.Output);
            // The badge counts the one contact whose feast is today.
            Assert.Contains("[Badge] 1", session.Output);
            // The three tabs come first, and the current one, the calendar, is shown in brackets.
            Assert.Contains("#1 [Calendrier]   #2 Recherche   #3 Ajouter", session.Screen);
            Assert.Contains(DisplayDay(today), session.Screen);
            Assert.Contains(Session.NamesOf(today)[0], session.Screen);
        }

        [Fact]
        public void CardShowsTheDaySwipesAndComesBackToToday()
        {
            using var session = new Session(("Paul", new[] { "0600000001" }));

            // Searching a name jumps to its day. The card shows the date, the saint line and the
            // sorted names of the day.
            var screen = session.Search("Pierre");
            Assert.Contains("#1 [Calendrier]", screen);
            Assert.Contains("29 juin\nPierre\nPaul, Pierre", screen);
            // The button [1] counts Paul, the only contact named on 29 June.
            Assert.Contains("#5 [1]", screen);

            // A left swipe moves to the next day, 30 June. No contact has a name of that day, so
            // no count button is shown.
            screen = session.Do("swipe left");
            Assert.Contains("30 juin\nMartial\nMartial", screen);
            Assert.DoesNotContain("#5 [", screen);

            screen = session.Tap("(Aujourd'hui)");
            Assert.Contains(DisplayDay(DateTime.Today), screen);
        }

        /// <summary>
        /// Paul, and Jean-Pierre through its part Pierre, fall on 29 June, but Luc does not, so the
        /// count button reads [2].
        /// </summary>
        [Fact]
        public void ContactsOfTheDayTurnTheCardAndBack()
        {
            using var session = new Session(("Paul", new[] { "1" }), ("Jean-Pierre", new[] { "2" }), ("Luc", new[] { "3" }));
            session.Search("Pierre");

            var screen = session.Tap("[2]");
            // The card turns to the contacts, sorted by first name, each with an unticked box.
            // Each row starts with two spaces.
            Assert.Contains("Jean-Pierre Test #6 [ ]\n  Paul Test #7 [ ]", screen);
            Assert.DoesNotContain("Paul, Pierre", screen);

            screen = session.Tap("[\\uF0B0]");
            Assert.Contains("Paul, Pierre", screen);
        }

        [Fact]
        public void GreetingGoesToEveryNumberOfTheTickedContacts()
        {
            // Paul's two numbers plus Pierre's and Jean-Pierre's one each make three contacts on
            // 29 June.
            using var session = new Session(("Paul", new[] { "0601", "0602" }), ("Pierre", new[] { "0603" }), ("Jean-Pierre", new[] { "0604" }));
            session.Search("Pierre");
            session.Tap("[3]");

            // Sending with no box ticked composes no message.
            Assert.DoesNotContain("[SMS]", session.Tap("[\\uE715]"));

            // The two leading spaces in "  Pierre Test " match only the start of Pierre's row,
            // never "Jean-Pierre Test ". The message goes to every number of each ticked contact,
            // Paul's two first.
            var output = session.Do($"tap {session.Find("[ ]", "Paul Test ")}", $"tap {session.Find("[ ]", "  Pierre Test ")}", $"tap {session.Find("[\\uE715]")}");
            Assert.Contains("[SMS] à 0601, 0602, 0603 : Bonne fête !", output);
        }

        [Fact]
        public void SearchShowsTheDayOfANameOrOfAFamilyFeast()
        {
            using var session = new Session();

            var screen = session.Tap("Recherche");
            // The search tab lists names grouped by initial, written in lower case. Other rows may
            // come before pierre in group P.
            Assert.Matches(@"\n  P: (#\d+ [^\n]*)?#\d+ pierre ", screen);

            // A name that is not found, or a blank one, leaves the user on the search tab, shown
            // current as [Recherche].
            Assert.Contains("#2 [Recherche]", session.Search("Zzz"));
            Assert.Contains("#2 [Recherche]", session.Search(" "));

            // Search ignores case: "martial" finds 30 June.
            Assert.Contains("30 juin\nMartial", session.Search("martial"));

            session.Tap("Recherche");
            // Tapping a row of the name list opens that name's day.
            Assert.Contains("11 février\nHéloïse", session.Tap("héloïse"));

            // The mother's day date depends on the year, so it is computed for the current year
            // and looked up by its feast name.
            Day.Instance.GetMotherDay(DateTime.Today.Year, out var motherDay);
            Assert.Contains($"{DisplayDay(motherDay)}\n", session.Search("Fête des mères"));
            Assert.Contains("\nFête des mères\n", session.Screen);
        }

        [Fact]
        public void AddedNameShowsOnItsDayAndStaysAfterRestart()
        {
            using var session = new Session(("Zoé", new[] { "1" }));
            session.Tap("Ajouter");
            var date = session.Find("<");
            var entry = session.Find("\"");
            var add = session.Find("[\\uE8FA]");

            // A name of only a space adds nothing and shows no toast.
            Assert.DoesNotContain("[Toast]", session.Do($"date {date} 29/06", $"type {entry} ", $"tap {add}"));

            var screen = session.Do($"type {entry} zoé", $"tap {add}");
            // A valid name is added with a capital first letter, and the app returns to the
            // calendar on the added day.
            Assert.Contains("[Toast] Le prénom a été ajouté avec succès", screen);
            Assert.Contains("#1 [Calendrier]", session.Screen);
            // The added day now shows the delete glyph after the count button, and Zoé counts as a
            // contact of 29 June.
            Assert.Contains("#5 [1]\n#6 [\\uE74D]\n29 juin\nPierre\nPaul, Pierre, Zoé", session.Screen);
            Assert.Contains("Zoé", File.ReadAllText(Path.Combine(session.Folder, "adding.json")));

            session.Tap("Ajouter");
            // An existing name added again in another case is not doubled: the names stay
            // unchanged.
            session.Do($"type {entry} PIERRE", $"tap {add}");
            Assert.Contains("Paul, Pierre, Zoé\n", session.Screen);

            session.Restart();
            // The added name is read back from adding.json after a restart.
            Assert.Contains("29 juin\nPierre\nPaul, Pierre, Zoé", session.Search("Pierre"));
        }

        [Fact]
        public void DeletedAddedNamesLeaveTheDayAndTheFile()
        {
            using var session = new Session(("Zoé", new[] { "1" }));
            session.Tap("Ajouter");
            session.Do($"date {session.Find("<")} 29/06", $"type {session.Find("\"")} Zoé", $"tap {session.Find("[\\uE8FA]")}");
            session.Search("Martial");
            // Martial's day is 30 June, so one right swipe comes back to 29 June, where the added
            // name is.
            session.Do("swipe right");

            // The delete glyph turns the card to the added names, each with an unticked box.
            var screen = session.Tap("[\\uE74D]");
            Assert.Contains("Zoé #6 [ ]", screen);
            // Deleting with no box ticked does nothing and shows no toast, and the list stays, so
            // #6 is still Zoé's box.
            Assert.DoesNotContain("[Toast]", session.Tap("[\\uE74D]"));

            session.Do("tap 6");
            screen = session.Tap("[\\uE74D]");
            Assert.Contains("[Toast] Le prénom a été supprimé avec succès", screen);
            Assert.Contains("29 juin\nPierre\nPaul, Pierre\n", session.Screen);
            Assert.DoesNotContain("[\\u", session.Screen);
            Assert.Equal("[]", File.ReadAllText(Path.Combine(session.Folder, "adding.json")));
        }

        [Fact]
        public void SleepKeepsTheCalendarDateForResumeAndRestart()
        {
            using var session = new Session(("Pierre", new[] { "1" }));
            var date = new DateTime(2030, 6, 29);
            // Notifying sets the calendar date, which sleep is expected to save.
            session.Do("notify 2030-06-29", "sleep");

            // The date is overwritten so that only what was saved can bring 29 June 2030 back on
            // resume.
            MIROVIO.Saints.Mobile.Services.Calendar.Instance.Date = DateTime.MinValue;
            session.Do("resume");
            Assert.Equal(date, MIROVIO.Saints.Mobile.Services.Calendar.Instance.Date);

            session.Restart();
            Assert.Equal(date, MIROVIO.Saints.Mobile.Services.Calendar.Instance.Date);
        }

        [Fact]
        public void NotificationListsTheContactsOnceADate()
        {
            // Pierre, Paul and Jean-Pierre fall on 29 June, and Luc does not, so three contacts
            // are counted.
            using var session = new Session(("Pierre", new[] { "1" }), ("Paul", new[] { "2" }), ("Jean-Pierre", new[] { "3" }), ("Luc", new[] { "4" }));
            var date = new DateTime(2031, 6, 29);

            var output = session.Do("notify 2031-06-29");
            // Names are sorted, and the date is written as a full French weekday, day and month.
            // The notified date is saved in saints.conf.
            Assert.Contains($"[Notification] {date.ToString("dddd dd MMMM", French)} | N'oubliez pas la fête de Jean-Pierre Test, Paul Test, Pierre Test\n[Badge] 3", output);
            Assert.Equal(date, Json.ReadJsonAsync<ApplicationSettings>("saints.conf").Result.Date);

            output = session.Do("notify 2031-06-29");
            // A second notify of the same date shows no notification but still sets the badge.
            Assert.DoesNotContain("[Notification]", output);
            Assert.Contains("[Badge] 3", output);

            // A day with no contact gives no badge line at all.
            Assert.DoesNotContain("[Badge]", session.Do("notify 2031-06-28"));
        }

        [Fact]
        public void PushMessagesOfEachType()
        {
            using var session = new Session(("Pierre", new[] { "1" }));

            // Type 0 carries a message that is shown as title | description, with no badge.
            var output = session.Do("push {\"Type\":0,\"Message\":{\"Title\":\"Titre\",\"Description\":\"Texte\"}}");
            Assert.Contains("[Notification] Titre | Texte", output);
            Assert.DoesNotContain("[Badge]", output);

            Assert.Contains("[Badge] 4", session.Do("push {\"Type\":1,\"Badge\":{\"Count\":4}}"));

            // A silent date push sets only the badge, counting Pierre on 29 June.
            output = session.Do("push {\"Type\":2,\"Date\":{\"date\":\"2032-06-29\",\"Silent\":true}}");
            Assert.DoesNotContain("[Notification]", output);
            Assert.Contains("[Badge] 1", output);

            // The same date is still notified after the silent push, so a silent call does not
            // mark the date as done.
            output = session.Do("push {\"Type\":2,\"Date\":{\"date\":\"2032-06-29\",\"Silent\":false}}");
            Assert.Contains("| N'oubliez pas la fête de Pierre Test\n[Badge] 1", output);
        }
    }
}
