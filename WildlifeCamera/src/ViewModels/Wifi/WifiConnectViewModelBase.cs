using System;
using System.Threading;
using System.Threading.Tasks;
using WildlifeCamera.Helper;
using WildlifeCamera.Models;
using WildlifeCamera.ViewModels.Bluetooth;
using Xamarin.Forms;

namespace WildlifeCamera.ViewModels.Wifi
{
    /// <summary>
    /// Common part of the pages that wait for the phone to join the camera's WiFi (add wizard
    /// steps 2 and 3, reconnect steps 1 and 2). Automatic mode joins the network itself, manual
    /// mode waits for the user to join it in the WiFi settings; both end when the camera answers
    /// the ping with its MAC, or when the timer runs out.
    /// </summary>
    public abstract class WifiConnectViewModelBase : PairingViewModelBase
    {
        #region *** Fields ***

        /// <summary>
        /// Duration of the timer for joining the camera's WiFi.
        /// </summary>
        public const int WifiConnectTimeoutInMs = 90000;

        private const int PingIntervalInMs = 1000;

        private readonly BleConnectHelper _connectHelper = new BleConnectHelper();
        private bool _autoConnect;
        private double _progressValue;
        private bool _isScrollBtnVisible;

        #endregion

        #region *** Events ***

        public event EventHandler NextClickedHandler;

        public event EventHandler<ResultEventArgs> ResultPageEvent;

        #endregion

        #region *** Constructors ***

        protected WifiConnectViewModelBase()
        {
            NextPageCommand = new Command(() =>
            {
                // Automatic mode: the button leaves the page. Manual mode: it opens the WiFi
                // settings while the wait goes on.
                if (_autoConnect)
                {
                    _connectHelper.Cancel();
                }

                RaiseOnMainThread(NextClickedHandler);
            }, () => _connectHelper.IsRunning);
            ScrollCurrentViewCommand = new Command<bool>(canScroll => IsScrollBtnVisible = canScroll);
        }

        #endregion

        #region *** Properties ***

        /// <summary>
        /// The camera's WiFi name, which is its BLE name.
        /// </summary>
        public string Ssid { get; set; }

        public string Password { get; set; }

        public byte[] MacAddress { get; set; }

        public string DeviceGuid { get; set; }

        /// <summary>
        /// 0 to 100.
        /// </summary>
        public double ProgressValue
        {
            get => _progressValue;
            set => SetProperty(ref _progressValue, value);
        }

        public bool IsScrollBtnVisible
        {
            get => _isScrollBtnVisible;
            set => SetProperty(ref _isScrollBtnVisible, value);
        }

        #endregion

        #region *** Commands ***

        public Command NextPageCommand { get; }

        public Command ScrollCurrentViewCommand { get; }

        #endregion

        #region *** Private and Protected Methods ***

        /// <summary>
        /// The page is pushed with every value set, so the wait starts here, once.
        /// </summary>
        protected override async void OnCreate()
        {
            _autoConnect = WifiHelper.Instance.CanAutoConnect();
            RestHelper.Instance.NeededMacAddress = RestHelper.Instance.ConvertMacAddressFromByteToString(MacAddress);

            var connectTask = _connectHelper.RunWithTimerAsync(ConnectWifiAsync, WifiConnectTimeoutInMs, new Progress<double>(value => ProgressValue = value));
            NextPageCommand.ChangeCanExecute();
            var result = await connectTask;
            NextPageCommand.ChangeCanExecute();

            // A cancelled wait belongs to a page the user has already left.
            if (result.ResultCodeInternal != ErrorCodesInternal.TaskCanceled)
            {
                RaiseOnMainThread(ResultPageEvent, result);
            }
        }

        protected override void OnDisappearing()
        {
            _connectHelper.Cancel();
        }

        protected override void OnBackButton()
        {
            _connectHelper.Cancel();
            base.OnBackButton();
        }

        private async Task<ResultEventArgs> ConnectWifiAsync(CancellationToken cancellationToken)
        {
            if (_autoConnect)
            {
                if (!await BleConnectHelper.HasLocationPermissionAsync())
                {
                    return new ResultEventArgs(ErrorCodes.Permission, ErrorCodesInternal.Permission);
                }

                var wifiHelper = WifiHelper.Instance;
                if (!await wifiHelper.NativeConnectWifi(wifiHelper.GetFormattedSSID(Ssid), wifiHelper.GetFormattedPassword(Password), true))
                {
                    return new ResultEventArgs(ErrorCodes.WifiConnect, ErrorCodesInternal.NativeConnectWifi);
                }
            }

            // Each ping waits at most RestHelper.PingTimeoutInMs.
            while (!await RestHelper.Instance.IsConnectedAsync())
            {
                await Task.Delay(PingIntervalInMs, cancellationToken);
            }

            return new ResultEventArgs(ErrorCodes.ResultOk, ErrorCodesInternal.Ok);
        }

        #endregion
    }
}
