/*
 * Holds the app Configuration in one shared instance, which starts with a default Configuration.
 * LoadAsync reads the configuration file bundled in the app package and decrypts its Base64 text
 * with EncryptionService. It then deserializes the resulting JSON into a Configuration that
 * replaces the current one.
 */
using MIROVIO.Saints.Mobile.Models;
using MIROVIO.Saints.Mobile.Serializers;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace MIROVIO.Saints.Mobile.Services
{
    public class SettingsService
    {
        private static SettingsService instance;
        private ISerializer serializer;

        private SettingsService()
        {
            serializer = SerializerManager.Instance.GetSerializer(SerializationMode.Json);
            Configuration = new Configuration();
        }

        public static SettingsService Instance => instance ?? (instance = new SettingsService());
        public Configuration Configuration { get; set; }

        public async Task LoadAsync()
        {
            // Read file line with encrypted serialized string
            var decodedString = string.Empty;
            using (var stream = await FileSystem.OpenAppPackageFileAsync(Constants.Miscellaneous.ConfigurationFilename))
            {
                // The encoding is looked up by its name from the constants, and the file text must
                // be the Base64 output of EncryptionService.Encrypt.
                using (var reader = new StreamReader(stream, Encoding.GetEncoding(Constants.Miscellaneous.EncodingFormat)))
                {
                    var encodedString = await reader.ReadToEndAsync();
                    // An empty file makes Decrypt return null, which is then passed on to the
                    // serializer.
                    decodedString = EncryptionService.Instance.Decrypt(encodedString);
                }
            }

            // Deserialize configuration
            var config = serializer.Deserialize<Configuration>(decodedString);
            // If deserialization yields null, the previous Configuration, default or earlier
            // loaded, is kept.
            if (config == null)
            {
                return;
            }
            Configuration = config;
        }
    }
}
