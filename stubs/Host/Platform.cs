// Stand-in for the phone platform's part of Xamarin.Forms: the platform services, the main thread and
// the services that the platform project registers for the app.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using MIROVIO.Saints.Mobile;
using MIROVIO.Saints.Mobile.Enumerations;
using MIROVIO.Saints.Mobile.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Host
{
    /// <summary>
    /// The main thread: posted work and async continuations run in order when it is pumped.
    /// </summary>
    public class MainThread : SynchronizationContext
    {
        private readonly BlockingCollection<(SendOrPostCallback callback, object state)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
        private int operations;

        public override void Post(SendOrPostCallback d, object state) => queue.Add((d, state));

        public override void Send(SendOrPostCallback d, object state) => d(state);

        public override SynchronizationContext CreateCopy() => this;

        public override void OperationStarted() => Interlocked.Increment(ref operations);

        public override void OperationCompleted() => Interlocked.Decrement(ref operations);

        /// <summary>
        /// Runs the posted work until nothing is queued, no async handler is still running and the
        /// awaited task, if any, is done; gives up after ten seconds without work.
        /// </summary>
        public void Pump(Task task = null, Action afterEach = null)
        {
            SetSynchronizationContext(this);
            while (true)
            {
                while (queue.TryTake(out var work))
                {
                    work.callback(work.state);
                    afterEach?.Invoke();
                }
                if (operations == 0 && (task == null || task.IsCompleted))
                {
                    return;
                }
                if (!queue.TryTake(out var next, TimeSpan.FromSeconds(10)))
                {
                    return;
                }
                next.callback(next.state);
                afterEach?.Invoke();
            }
        }
    }

    /// <summary>
    /// The Forms platform services of a headless Android phone.
    /// </summary>
    public class PlatformServices : IPlatformServices
    {
        private readonly MainThread mainThread;

        public PlatformServices(MainThread mainThread) => this.mainThread = mainThread;

        public bool IsInvokeRequired => false;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => mainThread.Post(_ => action(), null);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10,
            NamedSize.Small => 12,
            NamedSize.Large => 22,
            _ => 16
        };

        public Ticker CreateTicker() => throw new NotSupportedException();

        public string GetHash(string input) => throw new NotSupportedException();

        public string GetMD5Hash(string input) => throw new NotSupportedException();

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        public void OpenUriAction(Uri uri) => throw new NotSupportedException();

        public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();

        public void QuitApplication() => throw new NotSupportedException();

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
    }

    /// <summary>
    /// A phone screen of 1080 by 1920 pixels.
    /// </summary>
    public class PhoneInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(360, 640);

        public override double ScalingFactor => 3;
    }

    /// <summary>
    /// The platform's own styles: none.
    /// </summary>
    public class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>
    /// The app's version: that of its assembly.
    /// </summary>
    public class ApplicationService : IApplicationService
    {
        public string GetVersion() => typeof(App).Assembly.GetName().Version.ToString();
    }

    /// <summary>
    /// Toasts, notifications and the badge, printed.
    /// </summary>
    public class NotificationService : INotificationService
    {
        public void DisplayToast(string message, NotificationDuration duration) => Console.WriteLine($"[Toast] {message}");

        public void AddNotification(string title, string message) => Console.WriteLine($"[Notification] {title} | {message}");

        public void AddBadge(int count) => Console.WriteLine($"[Badge] {count}");
    }

    /// <summary>
    /// Application.Properties kept in a file of the app data folder.
    /// </summary>
    public class PropertiesDeserializer : IDeserializer
    {
        private static string Path => System.IO.Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "PropertyStore.forms");

        private static DataContractSerializer Serializer => new DataContractSerializer(typeof(Dictionary<string, object>));

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            IDictionary<string, object> properties = new Dictionary<string, object>();
            if (File.Exists(Path))
            {
                using (var stream = File.OpenRead(Path))
                {
                    properties = (Dictionary<string, object>)Serializer.ReadObject(stream);
                }
            }
            return Task.FromResult(properties);
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            using (var stream = File.Create(Path))
            {
                Serializer.WriteObject(stream, new Dictionary<string, object>(properties));
            }
            return Task.CompletedTask;
        }
    }
}
