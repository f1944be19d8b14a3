/*
 * Turns a raw JSON push payload into a Notification. Decode deserializes a RawNotification with
 * the shared JSON serializer, and ProcessAsync fills the result according to its Type. Message and
 * badge types are built locally. Date types are passed to Calendar.Instance together with the
 * contacts and the silent flag.
 */
using MIROVIO.Saints.Mobile.Enumerations;
using MIROVIO.Saints.Mobile.Models;
using MIROVIO.Saints.Mobile.Serializers;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MIROVIO.Saints.Mobile.Services
{
    public class RawNotificationService
    {
        private static RawNotificationService instance;
        public static RawNotificationService Instance => instance ?? (instance = new RawNotificationService());

        public async Task<Notification> ProcessAsync(string raw, IEnumerable<Contact> contacts)
        {
            var rawNotification = Decode(raw);
            if (rawNotification == null)
            {
                // A null or empty payload, or one the serializer cannot turn into an object, gives
                // an empty Notification instead of null.
                return new Notification();
            }

            Notification notification = null;
            switch (rawNotification.Type)
            {
                case RawNotificationType.Message:
                    notification = new Notification();
                    notification.Title = rawNotification.Message.Title;
                    notification.Description = rawNotification.Message.Description;
                    // Messages get Count -1, whereas the badge case copies its count from the
                    // payload.
                    notification.Count = -1;
                    break;

                case RawNotificationType.Badge:
                    notification = new Notification();
                    notification.Count = rawNotification.Badge.Count;
                    break;

                case RawNotificationType.Date:
                    notification = await Calendar.Instance.NotifyAsync(rawNotification.Date.Date, contacts, rawNotification.Date.Silent);
                    break;
            }

            // A Type not handled by the switch leaves notification null, so null can still be
            // returned here.
            return notification;
        }

        public RawNotification Decode(string message)
        {
            if (string.IsNullOrEmpty(message))
            {
                return null;
            }

            // Relies on a JSON serializer being registered, since GetSerializer returns null when
            // none matches the mode.
            var serializer = SerializerManager.Instance.GetSerializer(SerializationMode.Json);
            var notification = serializer.Deserialize<RawNotification>(message);
            return notification;
        }
    }
}
