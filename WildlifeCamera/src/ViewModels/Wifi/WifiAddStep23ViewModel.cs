namespace WildlifeCamera.ViewModels.Wifi
{
    /// <summary>
    /// WiFi part of the add wizard: step 2 (manual join) and step 3 (automatic join).
    /// </summary>
    public class WifiAddStep23ViewModel : WifiConnectViewModelBase
    {
    }
}
