using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace MIROVIO.Saints.Mobile.Services
{
    /// <summary>
    /// The app's own file service when the platform registers none: bundled files are read as app
    /// package files, and shared files are kept in the shared group's folder of the app data folder.
    /// </summary>
    public class MockFile : IFileService
    {
        #region Properties

        private static string SharedDirectory => Path.Combine(FileSystem.AppDataDirectory, Constants.Sharing.Group);

        #endregion

        #region IFileService implementation

        /// <summary>
        /// A file that is not bundled gives null.
        /// </summary>
        public async Task<string> ReadTextFileAsync(string filename)
        {
            try
            {
                using (var reader = new StreamReader(await FileSystem.OpenAppPackageFileAsync(filename)))
                {
                    return await reader.ReadToEndAsync();
                }
            }
            catch (FileNotFoundException)
            {
                return null;
            }
        }

        public Task<string> ReadSharedFileAsync(string filename)
        {
            var path = Path.Combine(SharedDirectory, filename);
            return Task.FromResult(File.Exists(path) ? File.ReadAllText(path) : null);
        }

        public Task WriteSharedFileAsync(string filename, string content)
        {
            Directory.CreateDirectory(SharedDirectory);
            File.WriteAllText(Path.Combine(SharedDirectory, filename), content);
            return Task.CompletedTask;
        }

        #endregion
    }
}
