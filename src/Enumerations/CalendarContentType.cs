/*
 * Which face of a calendar entry is shown. EnumMember lets the data contract serializer write each
 * value by its name.
 */
using System.Runtime.Serialization;

namespace MIROVIO.Saints.Mobile.Enumerations
{
    /// <summary>
    /// Calendar content type.
    /// </summary>
    [DataContract]
    public enum CalendarContentType
    {
        [EnumMember]
        Front,

        [EnumMember]
        Details,

        [EnumMember]
        Adding
    }
}
