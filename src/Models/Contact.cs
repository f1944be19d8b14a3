/*
 * A phone contact read from contacts.json by the data contract JSON serializer, each data member
 * under the lower-case name given; Image has no DataMember attribute, so it is neither read nor
 * written.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Xamarin.Forms;

namespace MIROVIO.Saints.Mobile.Models
{
    /// <summary>
    /// A contact of the phone.
    /// </summary>
    [DataContract]
    public class Contact
    {
        [DataMember(Name = "id")]
        public string Id { get; set; }

        [DataMember(Name = "firstname")]
        public string Firstname { get; set; }

        [DataMember(Name = "lastname")]
        public string Lastname { get; set; }

        public ImageSource Image { get; set; }

        [DataMember(Name = "phones")]
        public List<string> PhoneNumbers { get; set; }

        [DataMember(Name = "emails")]
        public List<string> Emails { get; set; }
    }
}
