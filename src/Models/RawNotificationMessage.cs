/*
 * Data contract carrying the title and description text of a raw notification.
 */
using MIROVIO.Saints.Mobile.Enumerations;
using System.Runtime.Serialization;

namespace MIROVIO.Saints.Mobile.Models
{
    [DataContract]
    public class RawNotificationMessage
    {
        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string Description { get; set; }
    }
}
