// Stand-in for Android.Provider.Settings: the intent action that opens the WiFi settings screen.
namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionWifiSettings = "android.settings.WIFI_SETTINGS";
    }
}
