/*
 * The kinds of raw notification the app can handle, each serialized by its member name.
 */
using System.Runtime.Serialization;

namespace MIROVIO.Saints.Mobile.Enumerations
{
    /// <summary>
    /// Raw notification type.
    /// </summary>
    [DataContract]
    public enum RawNotificationType
    {
        [EnumMember]
        Message,

        [EnumMember]
        Badge,

        [EnumMember]
        Date
    }
}
