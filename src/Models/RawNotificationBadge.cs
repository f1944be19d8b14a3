using System.Runtime.Serialization;

namespace MIROVIO.Saints.Mobile.Models
{
    /// <summary>
    /// Data contract for a raw push badge, holding only the count.
    /// </summary>
    [DataContract]
    public class RawNotificationBadge
    {
        [DataMember]
        public int Count { get; set; }
    }
}
