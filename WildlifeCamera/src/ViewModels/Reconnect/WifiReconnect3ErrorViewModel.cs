namespace WildlifeCamera.ViewModels.Reconnect
{
    /// <summary>
    /// Error page of the WiFi reconnect; the same as the Bluetooth reconnect's error page, whose
    /// button opens the device page without a connection.
    /// </summary>
    public class WifiReconnect3ErrorViewModel : BluetoothReconnect2ErrorViewModel
    {
    }
}
