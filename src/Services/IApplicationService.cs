namespace MIROVIO.Saints.Mobile.Services
{
    /// <summary>
    /// Application service.
    /// </summary>
    public interface IApplicationService
    {
        /// <summary>
        /// Version of the app, provided by each platform.
        /// </summary>
        string GetVersion();
    }
}
