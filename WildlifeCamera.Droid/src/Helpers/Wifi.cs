using System.Threading.Tasks;
using Android.Content;
using Android.Net.Wifi;
using Android.OS;
using Plugin.CurrentActivity;
using WildlifeCamera.Interfaces.Native;

namespace WildlifeCamera.Droid.Helpers
{
    public class Wifi : IWifi
    {
        private readonly WifiManager _wifiManager = (WifiManager)Android.App.Application.Context.GetSystemService(Context.WifiService);

        public bool SupportsWifi()
        {
            return Android.App.Application.Context.PackageManager.HasSystemFeature(Android.Content.PM.PackageManager.FeatureWifi);
        }

        public bool SetWifi(bool status)
        {
            return _wifiManager.SetWifiEnabled(status);
        }

        /// <summary>
        /// Adds the network and joins it; true once the phone is on that network. ssid and
        /// password come formatted (GetFormattedSSID, GetFormattedPassword); without WPA no key is
        /// sent.
        /// </summary>
        public Task<bool> NativeConnectWifi(string ssid, string password, bool useWPA)
        {
            return Task.Run(() =>
            {
                var netId = _wifiManager.AddNetwork(new WifiConfiguration { Ssid = ssid, PreSharedKey = useWPA ? password : null });
                _wifiManager.Disconnect();
                return _wifiManager.EnableNetwork(netId, true) && _wifiManager.ConnectionInfo.SSID == ssid;
            });
        }

        /// <summary>
        /// Leaves the network (formatted SSID) only when the phone is on it.
        /// </summary>
        public void NativeDisconnectWifi(string ssid)
        {
            if (_wifiManager.ConnectionInfo.SSID == ssid)
            {
                _wifiManager.Disconnect();
            }
        }

        /// <summary>
        /// Android expects SSID and password in quotes, e.g. "\"ssid\"".
        /// </summary>
        public string GetFormattedSSID(string ssid)
        {
            return "\"" + ssid + "\"";
        }

        public string GetFormattedPassword(string password)
        {
            return "\"" + password + "\"";
        }

        /// <summary>
        /// From Android Q (29) on, apps may no longer join networks themselves.
        /// </summary>
        public bool CanAutoConnectWifi()
        {
            return Build.VERSION.SdkInt < BuildVersionCodes.Q;
        }

        public void OpenWifiSettings()
        {
            CrossCurrentActivity.Current.Activity.StartActivity(new Intent(Android.Provider.Settings.ActionWifiSettings));
        }
    }
}
