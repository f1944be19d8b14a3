/*
 * Message keys whose values equal their own identifiers through nameof, so a sender and a receiver
 * that use the same constant always agree. NotificationReceived is public, and the other keys are
 * internal to the assembly.
 */
namespace MIROVIO.Saints.Mobile.Constants
{
    /// <summary>
    /// Messaging.
    /// </summary>
    public class Messaging
    {
        internal const string ActivityIndicatorMessage = nameof(ActivityIndicatorMessage);

        internal const string DisplayTabbedPage = nameof(DisplayTabbedPage);

        internal const string DisplayDate = nameof(DisplayDate);

        internal const string AddFirstname = nameof(AddFirstname);

        internal const string DeleteAddedFirstnames = nameof(DeleteAddedFirstnames);

        public const string NotificationReceived = nameof(NotificationReceived);
    }
}
