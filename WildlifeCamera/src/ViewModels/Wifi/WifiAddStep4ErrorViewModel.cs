using WildlifeCamera.ViewModels.Bluetooth;

namespace WildlifeCamera.ViewModels.Wifi
{
    /// <summary>
    /// Error page of the WiFi part; the same as the Bluetooth part's error page, whose button
    /// starts the wizard again.
    /// </summary>
    public class WifiAddStep4ErrorViewModel : BluetoothAddStep5ErrorViewModel
    {
    }
}
