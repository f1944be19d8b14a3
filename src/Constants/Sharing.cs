/*
 * Holds an app group identifier and the name of the calendar file shared through that group.
 */
namespace MIROVIO.Saints.Mobile.Constants
{
    /// <summary>
    /// Sharing.
    /// </summary>
    public class Sharing
    {
        public const string Group = "group.com.MIROVIO.Saints-Mobile";

        public const string CalendarFile = "widgetcalendar.json";
    }
}
