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
        /// Parses DateString on each read; an unparsable or missing string gives DateTime.MinValue.
        /// </summary>
        public DateTime Date
        {
            get
            {
                DateTime.TryParse(DateString, out var date);
                return date;
            }
        }
    }
}
