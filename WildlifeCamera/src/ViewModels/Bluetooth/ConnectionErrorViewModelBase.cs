using WildlifeCamera.Helper;
using WildlifeCamera.Models;

namespace WildlifeCamera.ViewModels.Bluetooth
{
    /// <summary>
    /// Common part of the error pages of the add wizard and the reconnect: the error text of a
    /// ResultEventArgs and the help dialog with the Bluetooth or WiFi tips.
    /// </summary>
    public abstract class ConnectionErrorViewModelBase : ConnectionHelpViewModelBase
    {
        #region *** Fields ***

        private string _errorText;

        #endregion

        #region *** Properties ***

        public string ErrorText
        {
            get => _errorText;
            set => SetProperty(ref _errorText, value);
        }

        #endregion

        #region *** Public Methods ***

        public void SetBluetoothResultError(ResultEventArgs args)
        {
            SetResultError(args, BluetoothTips);
        }

        public void SetWifiResultError(ResultEventArgs args)
        {
            SetResultError(args, WifiTips);
        }

        #endregion

        #region *** Private and Protected Methods ***

        private void SetResultError(ResultEventArgs args, string tips)
        {
            ErrorText = args.ResultCode.GetEnumDisplayName();
            ConnectionHelpDialogTips = tips;
        }

        #endregion
    }
}
