/*
 * Shared service, created on first access, exposing an asynchronous SetVersionAsync that takes a
 * Models.Version.
 */
using System.Threading.Tasks;

namespace MIROVIO.Saints.Mobile.Services
{
    public class Version
    {
        private static Version instance;
        public static Version Instance => instance ?? (instance = new Version());

        public async Task SetVersionAsync(Models.Version version)
        {
        }
    }
}
