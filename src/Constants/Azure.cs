/*
 * Holds the JSON content type, the base address of the calendar service and the relative path of
 * its version endpoint.
 */
namespace MIROVIO.Saints.Mobile.Constants
{
    /// <summary>
    /// Azure.
    /// </summary>
    internal class Azure
    {
        public const string ApplicationJson = "application/json";

        public const string AzureUrl = "https://calendar-service.example/";

        public const string ApiVersionUrl = "api/version";
    }
}
