/*
 * Data contract enum for gender with Male, Female and Undefined.
 */
using System.Runtime.Serialization;

namespace MIROVIO.Saints.Mobile.Models
{
    [DataContract]
    public enum Gender
    {
        Male,

        Female,

        Undefined
    }
}
