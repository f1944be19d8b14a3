/*
 * Names of the JSON files that hold the calendar and the adding data.
 */
namespace MIROVIO.Saints.Mobile.Constants
{
    /// <summary>
    /// Calendar.
    /// </summary>
    public class Calendar
    {
        public const string CalendarFile = "calendar.json";

        public const string AddingCalendarFile = "adding.json";
    }
}
