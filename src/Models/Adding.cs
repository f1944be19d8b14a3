using System.Runtime.Serialization;

namespace MIROVIO.Saints.Mobile.Models
{
    /// <summary>
    /// A first name added by the user to a day, kept in adding.json.
    /// </summary>
    [DataContract]
    public class Adding
    {
        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "gender")]
        public string Gender { get; set; }

        [DataMember(Name = "month")]
        public int Month { get; set; }

        [DataMember(Name = "day")]
        public int Day { get; set; }
    }
}
