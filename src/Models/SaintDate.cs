using System;
using System.Runtime.Serialization;

namespace MIROVIO.Saints.Mobile.Models
{
    [DataContract]
    public class SaintDate : BaseObject
    {
        [DataMember(Name = "date")]
        public string DateString { get; set; }

        /// <summary>
        /// Parses DateString on each read; an unparsable or missing string gives DateTime.MinValue,
        /// not 1970.
        /// </summary>
        public DateTime Date
        {
            get
            {
                var date = new DateTime(1970, 1, 1);
                DateTime.TryParse(DateString, out date);
                return date;
            }
        }
    }
}
