// Stand-in for Xamarin.Forms.Platform.Android's Forms.Init: the platform services a Forms app needs on the stand-in phone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        /// <summary>
        /// Sets Device.PlatformServices (main loop, timers, assemblies), Device.Info, idiom and a new
        /// animation ticker, and registers the system resources and the Application.Properties store.
        /// </summary>
        public static void Init(Context activity, Bundle bundle)
        {
            Device.PlatformServices = new AndroidPlatformServices(global::Android.App.Application.MainThread);
            Device.Info = new AndroidDeviceInfo();
            Ticker.SetDefault(null);
            // The idiom and flow direction are fixed here. The Android platform instead picks
            // phone or tablet from the screen size and reads the layout direction from the
            // configuration.
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlowDirection(FlowDirection.LeftToRight);
            DependencyService.Register<ISystemResourcesProvider, AndroidSystemResourcesProvider>();
            DependencyService.Register<IDeserializer, AndroidDeserializer>();
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// Device.PlatformServices on the stand-in: the main thread is the Android main loop.
    /// </summary>
    internal sealed class AndroidPlatformServices : IPlatformServices
    {
        #region Fields

        private static readonly HttpClient _http = new HttpClient();
        private static readonly HashSet<Timer> _timers = new HashSet<Timer>();
        private readonly MainLoop _loop;

        #endregion

        public AndroidPlatformServices(MainLoop loop)
        {
            _loop = loop;
        }

        #region IPlatformServices

        public bool IsInvokeRequired => !_loop.IsCurrent;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// This stub always reports the light theme; the Android platform reads the system's night
        /// mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action)
        {
            _loop.Post(action);
        }

        public Ticker CreateTicker()
        {
            return new MainLoopTicker(_loop);
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        public string GetHash(string input)
        {
            return GetMD5Hash(input);
        }

        public string GetMD5Hash(string input)
        {
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
        }

        /// <summary>
        /// Android's font sizes in scaled pixels.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Title: return 24;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name)
        {
            // Every name gives Color.Default here, whereas the Android platform resolves the named
            // system colors.
            return Color.Default;
        }

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            return _http.GetStreamAsync(uri, cancellationToken);
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            return new AndroidIsolatedStorage();
        }

        /// <summary>
        /// The app opens no addresses (Device.OpenUri), so the stand-in phone has no browser.
        /// </summary>
        public void OpenUriAction(Uri uri)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Calls back on the main loop after each interval until the callback returns false.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => _loop.Post(() =>
            {
                if (callback())
                {
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                }
                else
                {
                    lock (_timers)
                    {
                        _timers.Remove(timer);
                    }
                    timer.Dispose();
                }
            }));
            lock (_timers)
            {
                _timers.Add(timer);
            }
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        public void QuitApplication()
        {
            _loop.Post(() =>
            {
                while (ActivityThread.Foreground is Activity activity)
                {
                    activity.Finish();
                }
            });
        }

        /// <summary>
        /// No native views: a text line is one row of 40 units across the offered width.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // The Android platform measures the native view. In this stub an infinite width
            // becomes 360, the screen width in units, and the height is 40 or the smaller
            // constraint. For example, constraints (∞, 25) give 360 by 25.
            var width = double.IsInfinity(widthConstraint) ? 360 : widthConstraint;
            return new SizeRequest(new Size(width, Math.Min(40, heightConstraint)));
        }

        #endregion
    }

    /// <summary>
    /// Animation ticks every 16 ms, delivered on the main loop while it runs.
    /// </summary>
    internal sealed class MainLoopTicker : Ticker
    {
        private readonly MainLoop _loop;
        private Timer _timer;

        public MainLoopTicker(MainLoop loop)
        {
            _loop = loop;
        }

        /// <summary>
        /// Ticks come from a 16 ms thread timer posted to the main loop, not from the display's
        /// frame callbacks. The timer disposes itself once the loop is no longer running.
        /// </summary>
        protected override void EnableTimer()
        {
            _timer = new Timer(_ =>
            {
                if (_loop.IsRunning)
                {
                    _loop.Post(() => SendSignals(-1));
                }
                else
                {
                    DisableTimer();
                }
            }, null, 16, 16);
        }

        protected override void DisableTimer()
        {
            _timer?.Dispose();
            _timer = null;
        }
    }

    /// <summary>
    /// A phone screen of 1080x1920 pixels at 3x, i.e. 360x640 units.
    /// </summary>
    internal sealed class AndroidDeviceInfo : DeviceInfo
    {
        /// <summary>
        /// These sizes are fixed here; the Android platform reads them from the display's metrics.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(360, 640);

        public override double ScalingFactor => 3;
    }

    /// <summary>
    /// The Device.Styles label styles with Android's text sizes.
    /// </summary>
    internal sealed class AndroidSystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            return new ResourceDictionary
            {
                [Device.Styles.TitleStyleKey] = LabelStyle(24),
                [Device.Styles.SubtitleStyleKey] = LabelStyle(16),
                [Device.Styles.BodyStyleKey] = LabelStyle(16),
                [Device.Styles.CaptionStyleKey] = LabelStyle(12),
                [Device.Styles.ListItemTextStyleKey] = LabelStyle(16),
                [Device.Styles.ListItemDetailTextStyleKey] = LabelStyle(14)
            };
        }

        private static Style LabelStyle(double fontSize)
        {
            return new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = fontSize } } };
        }
    }

    /// <summary>
    /// Application.Properties, kept in $HOME/PropertyStore.forms with the DataContractSerializer.
    /// Saving writes at once, so a store saved on pause is on disk before the app is gone.
    /// </summary>
    internal sealed class AndroidDeserializer : IDeserializer
    {
        private static string StorePath => Path.Combine(System.Environment.GetEnvironmentVariable("HOME"), "PropertyStore.forms");

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            var path = StorePath;
            return Task.Run<IDictionary<string, object>>(() =>
            {
                if (!File.Exists(path))
                {
                    return null;
                }
                using (var stream = File.OpenRead(path))
                {
                    return (Dictionary<string, object>)new DataContractSerializer(typeof(Dictionary<string, object>)).ReadObject(stream);
                }
            });
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            var temp = StorePath + ".tmp";
            using (var stream = File.Create(temp))
            {
                new DataContractSerializer(typeof(Dictionary<string, object>)).WriteObject(stream, new Dictionary<string, object>(properties));
            }
            File.Move(temp, StorePath, true);
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// The app's private file store: $HOME/.local/share/isolated.
    /// </summary>
    internal sealed class AndroidIsolatedStorage : IIsolatedStorageFile
    {
        private static string Root => Path.Combine(System.Environment.GetEnvironmentVariable("HOME"), ".local", "share", "isolated");

        private static string Full(string path) => Path.Combine(Root, path);

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Full(path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Full(path)));
            return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }
    }
}
