using System;
using System.Runtime.Serialization;

namespace MIROVIO.Saints.Mobile.Models
{
    /// <summary>
    /// Settings kept in saints.conf: the last date notified.
    /// </summary>
    [DataContract]
    public class ApplicationSettings
    {
        [DataMember(Name = "date")]
        public DateTime Date { get; set; }
    }
}
