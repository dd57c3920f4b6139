/*
 * Wraps the Plugin.BLE radio and adapter in a lazily created singleton that tracks whether
 * Bluetooth is on and whether a device is connected. The constructor subscribes to the adapter's
 * connect and disconnect events and to radio state changes, then starts a state refresh. IsEnabled
 * is fed both by OnStateChanged and by RefreshBluetoothStateAsync, and raises StateChangedEvent.
 * ReleaseAdapter removes the three subscriptions and clears the instance, so the next Instance
 * access builds a new helper.
 */
using WildlifeCamera.Models;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.EventArgs;
using Plugin.BLE.Abstractions.Contracts;
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace WildlifeCamera.Helper
{
    /// <summary>
    /// Bluetooth Low Energy (BLE) helper singleton class that provides 
    /// some useful BLE functions.
    /// </summary>
    public sealed class BleHelper
    {
        private static BleHelper _instance;
        private readonly IBluetoothLE _ble;
        private readonly IAdapter _bleAdapter;
        private bool _isEnabled;
        private bool _isConnected = false;

        public event EventHandler StateChangedEvent;

        /// <summary>
        /// Created on first access; after ReleaseAdapter sets the field to null, the next access
        /// constructs a new helper and subscribes again.
        /// </summary>
        public static BleHelper Instance => _instance ?? (_instance = new BleHelper());
        public BleDevice ConnectedDevice { get; set; }
        public bool IsEnabled
        {
            get => _isEnabled;
            set
            {
                // Comparing first means repeated reports of the same state, such as On followed by
                // On, raise the event only once.
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    if (StateChangedEvent != null) StateChangedEvent.Invoke(this, new EventArgs());
                }
            }
        }

        private BleHelper()
        {
            _ble = Plugin.BLE.CrossBluetoothLE.Current;
            _bleAdapter = Plugin.BLE.CrossBluetoothLE.Current.Adapter;

            _bleAdapter.DeviceDisconnected += OnDisconnectedEvent;
            _bleAdapter.DeviceConnected += OnConnectedEvent;
            _ble.StateChanged += OnStateChanged;

            // The refresh is not awaited; if the radio state is still Unknown, it completes later,
            // when the first StateChanged arrives.
            var refreshBtReturn = RefreshBluetoothStateAsync();
            refreshBtReturn.GetAwaiter();
        }

        /// <summary>
        /// Release the adapter
        /// </summary>
        public void ReleaseAdapter()
        {
            // The disconnect is started but not awaited, so the unsubscribing below may run before
            // it finishes.
            DisconnectDeviceAsync();

            Debug.WriteLine($"Releasing BLE Adapter");
            _ble.StateChanged -= OnStateChanged;

            _bleAdapter.DeviceDisconnected -= OnDisconnectedEvent;
            _bleAdapter.DeviceConnected -= OnConnectedEvent;
            _instance = null;
        }

        public async void DisconnectDeviceAsync()
        {
            if (ConnectedDevice != null && ConnectedDevice.Device != null)
            {
                try
                {
                    Debug.WriteLine($"Disconnecting BLE Device");
                    await _bleAdapter.DisconnectDeviceAsync(ConnectedDevice.Device);
                }
                catch (Exception)
                {
                }
                // Cleared whether or not the adapter call threw, since any exception above is
                // swallowed.
                this.ConnectedDevice = null;
                await Task.Delay(1000);
            }
        }

        public bool IsConnected()
        {
            // Set only by the adapter's connect and disconnect events, so it can differ from
            // whether ConnectedDevice is null.
            return _isConnected;
        }

        public bool HasBLE()
        {
            return _bleAdapter != null;
        }

        public IAdapter GetBleAdapter()
        {
            return _bleAdapter;
        }

        public IBluetoothLE GetBle()
        {
            return _ble;
        }
       
        public string GetFormattedMacAddress(BleDevice bleDevice)
        {
            return bleDevice.GetFormattedMacAddress();
        }

        private void OnStateChanged(object sender, BluetoothStateChangedArgs e)
        {
            // TurningOff counts as off at once; TurningOn and other states leave IsEnabled
            // unchanged.
            if (e.NewState == BluetoothState.Off || e.NewState == BluetoothState.TurningOff)
            {
                IsEnabled = false;
            }
            else if (e.NewState == BluetoothState.On)
            {
                IsEnabled = true;
            }
        }

        public async Task RefreshBluetoothStateAsync()
        {
            var state = await GetBluetoothStateAsync();

            // Uses the same state mapping as OnStateChanged, applied to a state that was read
            // once.
            if (state == BluetoothState.Off || state == BluetoothState.TurningOff)
            {
                IsEnabled = false;
            }
            else if (state == BluetoothState.On)
            {
                IsEnabled = true;
            }
        }

        private Task<BluetoothState> GetBluetoothStateAsync()
        {
            var tcs = new TaskCompletionSource<BluetoothState>();
            // A known state completes the task immediately, without waiting for an event.
            if (_ble.State != BluetoothState.Unknown)
            {
                tcs.SetResult(_ble.State);
            }
            else
            {
                EventHandler<BluetoothStateChangedArgs> handler = null;
                handler = (obj, eventArgs) =>
                {
                    // The handler removes itself before completing, so only the first state change
                    // sets the result; a second SetResult on the same source would throw.
                    _ble.StateChanged -= handler;
                    tcs.SetResult(eventArgs.NewState);
                };
                _ble.StateChanged += handler;
            }
            return tcs.Task;
        }

        private void OnConnectedEvent(object sender, DeviceEventArgs e)
        {
            _isConnected = true;
            Debug.WriteLine($"BLE Device Connected");
        }

        private void OnDisconnectedEvent(object sender, DeviceEventArgs e)
        {
            _isConnected = false;
            Debug.WriteLine($"BLE Device Disconnected");
        }
    }
}
