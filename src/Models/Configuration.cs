using System.Runtime.Serialization;

namespace MIROVIO.Saints.Mobile.Models
{
    /// <summary>
    /// Configuration read from the bundled settings file.
    /// </summary>
    [DataContract]
    public class Configuration
    {
    }
}
