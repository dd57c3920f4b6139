using WildlifeCamera.ViewModels.Wifi;

namespace WildlifeCamera.ViewModels.Reconnect
{
    /// <summary>
    /// WiFi part of the reconnect: step 1 (manual join) and step 2 (automatic join).
    /// </summary>
    public class WifiReconnect12ViewModel : WifiConnectViewModelBase
    {
        #region *** Properties ***

        public int DeviceId { get; set; }

        #endregion
    }
}
