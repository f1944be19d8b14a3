using MIROVIO.Saints.Mobile.Enumerations;
using System.Runtime.Serialization;

namespace MIROVIO.Saints.Mobile.Models
{
    /// <summary>
    /// Data contract for a raw push message; only the part named by Type is read.
    /// </summary>
    [DataContract]
    public class RawNotification
    {
        [DataMember]
        public RawNotificationType Type { get; set; }

        [DataMember]
        public RawNotificationMessage Message { get; set; }

        [DataMember]
        public RawNotificationBadge Badge { get; set; }

        [DataMember]
        public RawNotificationDate Date { get; set; }
    }
}
