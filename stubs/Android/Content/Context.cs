// Stand-in for Android.Content (Context, Intent, ContentResolver, ActivityNotFoundException), Android.Content.PM and Android.Manifest.
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content.PM;

namespace Android.Content
{
    /// <summary>
    /// What activities and the application context share.
    /// </summary>
    public abstract class Context
    {
        public const string WifiService = "wifi";

        public PackageManager PackageManager { get; } = new PackageManager();

        public ContentResolver ContentResolver { get; } = new ContentResolver();

        /// <summary>
        /// The stand-in has one system service, the WiFi manager.
        /// </summary>
        public object GetSystemService(string name)
        {
            return name == WifiService ? Net.Wifi.WifiManager.Instance : null;
        }

        public void StartActivity(Intent intent)
        {
            ActivityThread.StartActivity(this as Activity ?? ActivityThread.Foreground, intent, -1);
        }

        /// <summary>
        /// No broadcast receiver (media scanner, gallery) runs on the stand-in, so nobody receives it.
        /// </summary>
        public void SendBroadcast(Intent intent)
        {
        }

        /// <summary>
        /// The stand-in phone has granted the app every runtime permission.
        /// </summary>
        public Permission CheckSelfPermission(string permission)
        {
            return Permission.Granted;
        }
    }

    /// <summary>
    /// Opens the files that content URIs point to; the stand-in only has file URIs.
    /// </summary>
    public class ContentResolver
    {
        public Stream OpenInputStream(Net.Uri uri)
        {
            return File.OpenRead(uri.Path);
        }
    }

    /// <summary>
    /// Raised when no activity answers an intent.
    /// </summary>
    public class ActivityNotFoundException : Exception
    {
        public ActivityNotFoundException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// A request to start an activity (by type, or by action for the phone's own screens).
    /// </summary>
    public class Intent
    {
        #region Constants

        public const string ActionMediaScannerScanFile = "android.intent.action.MEDIA_SCANNER_SCAN_FILE";
        public const string ActionOpenDocument = "android.intent.action.OPEN_DOCUMENT";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string CategoryOpenable = "android.intent.category.OPENABLE";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        #endregion

        #region Fields

        private readonly Dictionary<string, object> _extras = new Dictionary<string, object>();

        #endregion

        #region Constructors

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(Context packageContext, Type type)
        {
            ComponentType = type;
        }

        #endregion

        #region Properties

        public string Action { get; private set; }

        public string Type { get; private set; }

        public Net.Uri Data { get; private set; }

        internal Type ComponentType { get; }

        #endregion

        #region Methods

        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser);
            chooser._extras[ExtraIntent] = target;
            chooser._extras[ExtraTitle] = title;
            return chooser;
        }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        public Intent SetData(Net.Uri data)
        {
            Data = data;
            return this;
        }

        public Intent AddCategory(string category)
        {
            return this;
        }

        internal object GetExtra(string name)
        {
            return _extras.TryGetValue(name, out var value) ? value : null;
        }

        public override string ToString()
        {
            return "Intent { act=" + Action + " typ=" + Type + " cmp=" + ComponentType?.FullName + " }";
        }

        #endregion
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }

    /// <summary>
    /// The stand-in phone's hardware: Bluetooth (classic and LE) and WiFi.
    /// </summary>
    public class PackageManager
    {
        public const string FeatureBluetooth = "android.hardware.bluetooth";
        public const string FeatureBluetoothLe = "android.hardware.bluetooth_le";
        public const string FeatureWifi = "android.hardware.wifi";

        private static readonly HashSet<string> SystemFeatures = new HashSet<string> { FeatureBluetooth, FeatureBluetoothLe, FeatureWifi };

        public bool HasSystemFeature(string name)
        {
            return SystemFeatures.Contains(name);
        }
    }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }
}
