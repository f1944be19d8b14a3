/*
 * Holds the notification topic name and a minimal hour of 8, kept as a byte.
 */
namespace MIROVIO.Saints.Mobile.Constants
{
    /// <summary>
    /// Notification.
    /// </summary>
    public class Notification
    {
        public const string Topic = "Saint";

        public const byte MinimalHour = 8;
    }
}
