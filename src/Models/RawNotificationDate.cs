using System.Runtime.Serialization;

namespace MIROVIO.Saints.Mobile.Models
{
    /// <summary>
    /// Data contract for a raw push date, to notify that day; a silent one gives only the count.
    /// </summary>
    [DataContract]
    public class RawNotificationDate : SaintDate
    {
        [DataMember]
        public bool Silent { get; set; }
    }
}
