using System.Runtime.Serialization;

namespace MIROVIO.Saints.Mobile.Models
{
    /// <summary>
    /// Notification for the platform to show: a title and a text when it has a title, and the badge
    /// count when it is not negative.
    /// </summary>
    [DataContract]
    public class Notification
    {
        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public int Count { get; set; }
    }
}
