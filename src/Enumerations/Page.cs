/*
 * The three main pages of the app, declared as a data contract enum.
 */
using System.Runtime.Serialization;

namespace MIROVIO.Saints.Mobile.Enumerations
{
    /// <summary>
    /// Page.
    /// </summary>
    [DataContract]
    public enum Page
    {
        Calendar,

        Search,

        Add
    }
}
