using System.Threading.Tasks;

namespace MIROVIO.Saints.Mobile.Services
{
    /// <summary>
    /// File service. Represents the contract for files management
    /// </summary>
    public interface IFileService
    {
        Task<string> ReadTextFileAsync (string filename);
        /// <summary>
        /// The shared calls go through the storage shared with the widget.
        /// </summary>
        Task<string> ReadSharedFileAsync (string filename);
        Task WriteSharedFileAsync(string filename, string content);
    }
}
