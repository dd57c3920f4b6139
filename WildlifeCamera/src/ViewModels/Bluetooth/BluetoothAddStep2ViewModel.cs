using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;
using WildlifeCamera.Helper;
using WildlifeCamera.Models;
using Xamarin.Forms;

namespace WildlifeCamera.ViewModels.Bluetooth
{
    /// <summary>
    /// Scan page of the add wizard: lists the cameras in range while the page is shown. A camera
    /// already stored in the database is listed as known and cannot be chosen.
    /// </summary>
    public class BluetoothAddStep2ViewModel : ConnectionHelpViewModelBase
    {
        #region *** Fields ***

        private readonly List<BleDevice> _devices = new List<BleDevice>();
        private BleListItem _selectedDevice;
        private bool _isScanWanted;
        private bool _isVisibleAndroidLocationHint;

        #endregion

        #region *** Events ***

        public event EventHandler NextClickedHandler;

        public event EventHandler OnNavigateBack;

        #endregion

        #region *** Constructors ***

        public BluetoothAddStep2ViewModel()
        {
            ItemsDiscoveredDevices = new ObservableCollection<BleListItem>();
            ConnectionHelpDialogTips = BluetoothTips;
            NextClickedCommand = new Command(async () =>
            {
                await StopScanningAsync();
                RaiseOnMainThread(NextClickedHandler);
            }, () => SelectedDevice != null);
        }

        #endregion

        #region *** Properties ***

        public ObservableCollection<BleListItem> ItemsDiscoveredDevices { get; }

        /// <summary>
        /// A known (disabled) camera cannot be chosen; the check mark follows the chosen item.
        /// </summary>
        public BleListItem SelectedDevice
        {
            get => _selectedDevice;
            set
            {
                _selectedDevice = value != null && value.IsEnabled ? value : null;
                foreach (var item in ItemsDiscoveredDevices)
                {
                    item.IsIconVisible = item == _selectedDevice;
                }

                OnPropertyChanged();
                NextClickedCommand.ChangeCanExecute();
            }
        }

        public bool IsVisibleConnectionHelp => true;

        public bool IsVisibleAndroidLocationHint
        {
            get => _isVisibleAndroidLocationHint;
            set => SetProperty(ref _isVisibleAndroidLocationHint, value);
        }

        #endregion

        #region *** Commands ***

        public Command NextClickedCommand { get; }

        #endregion

        #region *** Public Methods ***

        /// <summary>
        /// The Plugin.BLE device of the chosen list item.
        /// </summary>
        public IDevice GetDevice()
        {
            return _devices.First(d => d.DeviceGuid == SelectedDevice.DeviceGuid).Device;
        }

        #endregion

        #region *** Private and Protected Methods ***

        /// <summary>
        /// Scans while the page is shown, one scan of ScanTimeout after the other; a scan that
        /// still runs (the help dialog was open over the page) goes on.
        /// </summary>
        protected override async void OnAppearing()
        {
            var adapter = BleHelper.Instance.GetBleAdapter();
            if (adapter.IsScanning)
            {
                return;
            }

            if (!BleHelper.Instance.IsEnabled)
            {
                RaiseError(new InvalidOperationException("Bluetooth is off"), ErrorCodes.General);
                return;
            }

            var hasPermission = await BleConnectHelper.HasLocationPermissionAsync();
            IsVisibleAndroidLocationHint = Device.RuntimePlatform == Device.Android && !hasPermission;
            if (!hasPermission)
            {
                RaiseError(new UnauthorizedAccessException("Location permission denied"), ErrorCodes.Permission);
                return;
            }

            adapter.DeviceDiscovered -= OnDeviceDiscovered;
            adapter.DeviceDiscovered += OnDeviceDiscovered;
            _isScanWanted = true;
            try
            {
                while (_isScanWanted)
                {
                    await adapter.StartScanningForDevicesAsync(new[] { BleConstants.ServiceUuid });
                }
            }
            catch (Exception ex)
            {
                RaiseError(ex, ErrorCodes.General);
            }
        }

        /// <summary>
        /// The help dialog covers the page without leaving it, so the scan goes on then.
        /// </summary>
        protected override async void OnDisappearing()
        {
            if (!IsDialogVisible)
            {
                await StopScanningAsync();
            }
        }

        protected override async void OnBackButton()
        {
            await StopScanningAsync();
            RaiseOnMainThread(OnNavigateBack);
        }

        private async Task StopScanningAsync()
        {
            var adapter = BleHelper.Instance.GetBleAdapter();
            _isScanWanted = false;
            adapter.DeviceDiscovered -= OnDeviceDiscovered;
            await adapter.StopScanningForDevicesAsync();
        }

        /// <summary>
        /// Lists each camera once. A device without a name or without a MAC in its manufacturer
        /// data is no camera the wizard can add.
        /// </summary>
        private async void OnDeviceDiscovered(object sender, DeviceEventArgs e)
        {
            BleDevice bleDevice;
            try
            {
                bleDevice = new BleDevice(e.Device);
            }
            catch (Exception)
            {
                return;
            }

            if (bleDevice.DeviceName == null || bleDevice.DeviceMac == null || _devices.Contains(bleDevice))
            {
                return;
            }

            _devices.Add(bleDevice);

            // IsInDatabase blocks until its query is done, so it runs off the main thread.
            var isKnown = await Task.Run(() =>
            {
                using (var db = new DatabaseConnector())
                {
                    return db.IsInDatabase(bleDevice.DeviceMac);
                }
            });

            Device.BeginInvokeOnMainThread(() =>
                ItemsDiscoveredDevices.Add(new BleListItem(bleDevice.DeviceGuid, bleDevice.DeviceName, !isKnown, Color.Default)));
        }

        #endregion
    }
}
