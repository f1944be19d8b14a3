/*
 * Describes a remote data version: a version string plus a publication time sent as a number of
 * seconds.
 */
using System;
using System.Runtime.Serialization;

namespace MIROVIO.Saints.Mobile.Models
{
    [DataContract]
    public class Version
    {
        [DataMember(Name = "version")]
        public string FileVersion { get; set; }

        [DataMember(Name = "date")]
        public int DateOffset{ get; set; }

        public DateTime Date
        {
            get
            {
                // DateOffset counts seconds from the Unix epoch, so 86400 gives one day after it.
                // The result has an unspecified DateTimeKind.
                return new DateTime(1970, 1, 1).AddSeconds(DateOffset);
            }
        }
    }
}
