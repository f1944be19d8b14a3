/*
 * French status texts shown while data, contacts or the calendar are loading.
 */
namespace MIROVIO.Saints.Mobile.Constants
{
    /// <summary>
    /// Message.
    /// </summary>
    internal class Message
    {
        internal const string LoadingDataMessage = "Chargement des données";

        internal const string LoadingContactsMessage = "Chargement des contacts";

        internal const string LoadingCalendarMessage = "Chargement du calendrier";
    }
}
