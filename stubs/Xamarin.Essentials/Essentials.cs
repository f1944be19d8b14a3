// This machine's implementation of the Xamarin.Essentials members that the app calls (the package's
// netstandard assembly only throws outside a phone platform): the app's files and the SMS composer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// The app's folders.
    /// </summary>
    public static class FileSystem
    {
        /// <summary>
        /// The folder named by SAINTS_APPDATA, else one under the user's local application data;
        /// created if missing.
        /// </summary>
        public static string AppDataDirectory
        {
            get
            {
                var directory = Environment.GetEnvironmentVariable("SAINTS_APPDATA");
                if (string.IsNullOrEmpty(directory))
                {
                    directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Saints.Mobile");
                }
                Directory.CreateDirectory(directory);
                return directory;
            }
        }

        /// <summary>
        /// A file shipped beside the app; a missing one throws FileNotFoundException.
        /// </summary>
        public static Task<Stream> OpenAppPackageFileAsync(string filename)
        {
            var bytes = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, filename));
            return Task.FromResult<Stream>(new MemoryStream(bytes));
        }
    }

    /// <summary>
    /// A text message to compose.
    /// </summary>
    public class SmsMessage
    {
        public SmsMessage(string body, IEnumerable<string> recipients)
        {
            Body = body;
            Recipients = recipients?.ToList() ?? new List<string>();
        }

        public string Body { get; set; }

        public List<string> Recipients { get; set; }
    }

    /// <summary>
    /// The SMS composer: it shows the recipients and the text.
    /// </summary>
    public static class Sms
    {
        public static Task ComposeAsync(SmsMessage message)
        {
            Console.WriteLine($"[SMS] à {string.Join(", ", message.Recipients)} : {message.Body}");
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// Thrown when the phone lacks a feature.
    /// </summary>
    public class FeatureNotSupportedException : NotSupportedException
    {
    }
}
