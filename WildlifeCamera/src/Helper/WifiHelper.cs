/*
 * Gives shared code one access point to the platform Wi-Fi functions. Each method resolves the
 * IWifi implementation through the Xamarin.Forms DependencyService on every call and forwards its
 * arguments and result unchanged.
 */
using System.Threading.Tasks;
using WildlifeCamera.Interfaces.Native;
using Xamarin.Forms;

namespace WildlifeCamera.Helper
{
    public sealed class WifiHelper
    {
        private static WifiHelper _instance;
        public static WifiHelper Instance => _instance ?? (_instance = new WifiHelper());

        /// <summary>
        /// Private so that callers go through Instance, which creates the single object on first
        /// use.
        /// </summary>
        private WifiHelper()
        {
        }

        public bool CanAutoConnect()
        {
            return DependencyService.Get<IWifi>().CanAutoConnectWifi();
        }

        public void OpenWifiSettings()
        {
            DependencyService.Get<IWifi>().OpenWifiSettings();
        }

        public string GetFormattedSSID(string ssid)
        {
            return DependencyService.Get<IWifi>().GetFormattedSSID(ssid);
        }

        public string GetFormattedPassword(string password)
        {
            return DependencyService.Get<IWifi>().GetFormattedPassword(password);
        }

        /// <summary>
        /// Returns the platform task as is; what the bool result and useWPA mean is decided by the
        /// IWifi implementation.
        /// </summary>
        public Task<bool> NativeConnectWifi(string ssid, string password, bool useWPA)
        {
            return DependencyService.Get<IWifi>().NativeConnectWifi(ssid, password, useWPA);
        }

        /// <summary>
        /// Forwards to NativeDisconnectWifi, the one IWifi member here whose name differs from its
        /// wrapper's.
        /// </summary>
        public void DisconnectWifi(string ssid)
        {
            DependencyService.Get<IWifi>().NativeDisconnectWifi(ssid);
        }

        public bool SetWifi(bool status)
        {
            return DependencyService.Get<IWifi>().SetWifi(status);
        }

        public bool SupportsWifi()
        {
            return DependencyService.Get<IWifi>().SupportsWifi();
        }
    }
}
