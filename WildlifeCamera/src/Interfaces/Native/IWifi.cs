/*
 * Platform Wi-Fi contract: check support, switch Wi-Fi, connect to or disconnect from an SSID,
 * format the SSID and password for the platform, check auto-connect, and open the system Wi-Fi
 * settings.
 */
using System.Threading.Tasks;

namespace WildlifeCamera.Interfaces.Native
{
    public interface IWifi
    {
        bool SupportsWifi();
        bool SetWifi(bool status);
        Task<bool> NativeConnectWifi(string ssid, string password, bool useWPA);
        void NativeDisconnectWifi(string ssid);
        string GetFormattedSSID(string ssid);
        string GetFormattedPassword(string password);
        bool CanAutoConnectWifi();
        void OpenWifiSettings();
    }
}
