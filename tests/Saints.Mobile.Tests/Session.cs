using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Saints.Mobile.Tests
{
    /// <summary>
    /// The app started by the host on a new app data folder, with the given contacts, as a user runs it.
    /// </summary>
    public sealed class Session : IDisposable
    {
        private readonly TextWriter console = Console.Out;
        private readonly StringWriter output = new StringWriter();
        private Phone phone;

        public Session(params (string firstname, string[] phones)[] contacts)
        {
            Folder = Path.Combine(Path.GetTempPath(), "saints-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("SAINTS_APPDATA", Folder);
            var list = contacts.Select((contact, i) => new { id = i.ToString(), firstname = contact.firstname, lastname = "Test", phones = contact.phones, emails = new string[0] });
            File.WriteAllText(Path.Combine(Folder, "contacts.json"), JsonSerializer.Serialize(list));
            Start();
        }

        public string Folder { get; }

        /// <summary>
        /// Everything printed since the last command.
        /// </summary>
        public string Output { get; private set; }

        /// <summary>
        /// The last screen printed.
        /// </summary>
        public string Screen => Output.Substring(Output.LastIndexOf("-----", StringComparison.Ordinal));

        /// <summary>
        /// The first names of a day of the bundled calendar.
        /// </summary>
        public static string[] NamesOf(DateTime date)
        {
            var days = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "calendar.json"))).RootElement;
            var saint = days.EnumerateArray().Single(day => day.GetProperty("date").GetString().EndsWith(date.ToString("-MM-dd"))).GetProperty("saint");
            return saint.GetProperty("saints").EnumerateArray().Select(detail => detail.GetProperty("name").GetString()).ToArray();
        }

        /// <summary>
        /// Starts the app as a new process would, with nothing kept in memory.
        /// </summary>
        public void Start()
        {
            MIROVIO.Saints.Mobile.Services.Calendar.Instance.Date = default;
            phone = new Phone();
            Capture(() => phone.Start());
        }

        /// <summary>
        /// The app sleeps, then starts again as a new process would.
        /// </summary>
        public void Restart()
        {
            Capture(() => phone.Stop());
            Start();
        }

        public string Do(params string[] commands)
        {
            Capture(() =>
            {
                foreach (var command in commands)
                {
                    phone.Execute(command);
                }
            });
            return Output;
        }

        /// <summary>
        /// The number of the element of the last screen whose text starts with this text, after the
        /// label given.
        /// </summary>
        public int Find(string text, string label = "")
        {
            var match = Regex.Match(Screen, $@"{Regex.Escape(label)}#(\d+) {Regex.Escape(text)}");
            Assert.True(match.Success, $"{text} not on the screen:\n{Screen}");
            return int.Parse(match.Groups[1].Value);
        }

        public string Tap(string text) => Do($"tap {Find(text)}");

        /// <summary>
        /// Types a name in the search bar of the Recherche tab and taps the keyboard's search key.
        /// </summary>
        public string Search(string name)
        {
            Do("tap 2");
            var bar = Find("\"");
            return Do($"type {bar} {name}", $"tap {bar}");
        }

        private void Capture(Action action)
        {
            output.GetStringBuilder().Clear();
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            Output = output.ToString();
        }

        public void Dispose()
        {
            Capture(() => phone.Stop());
            Directory.Delete(Folder, true);
        }
    }
}
