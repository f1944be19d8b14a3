/*
 * Holds the ISO-8859-1 encoding name, a key named after itself, the configuration file name and
 * the isolated storage file name.
 */
namespace MIROVIO.Saints.Mobile.Constants
{
    /// <summary>
    /// Miscellaneous.
    /// </summary>
    public class Miscellaneous
    {
        internal const string EncodingFormat = "ISO-8859-1";

        internal const string ApplicationDate = nameof(ApplicationDate);

        internal const string ConfigurationFilename = "Saints Mobile.lrs";

        public const string IsolatedStorageFilename = "saints.conf";
    }
}
