using System.IO;
using System.Threading.Tasks;
using MIROVIO.Saints.Mobile.Serializers;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace MIROVIO.Saints.Mobile.Services
{
    /// <summary>
    /// JSON files of the app: those written in the app data folder, else those bundled with the app.
    /// </summary>
    public static class Json
    {
        #region Properties

        private static ISerializer Serializer => SerializerManager.Instance.GetSerializer(SerializationMode.Json);

        #endregion

        #region Methods

        /// <summary>
        /// Reads the file of that name from the app data folder, else the bundled one; null when
        /// there is neither.
        /// </summary>
        public static async Task<T> ReadJsonAsync<T>(string name)
        {
            var path = Path.Combine(FileSystem.AppDataDirectory, name);
            var json = File.Exists(path)
                ? File.ReadAllText(path)
                : await (DependencyService.Get<IFileService>() ?? new MockFile()).ReadTextFileAsync(name);
            return json == null ? default(T) : Serializer.Deserialize<T>(json);
        }

        public static void WriteJson<T>(string name, T data)
        {
            File.WriteAllText(Path.Combine(FileSystem.AppDataDirectory, name), Convert(data));
        }

        public static string Convert<T>(T data)
        {
            return Serializer.Serialize(data);
        }

        #endregion
    }
}
