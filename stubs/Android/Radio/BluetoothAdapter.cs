// Stand-in for Android.Bluetooth.BluetoothAdapter: the phone's Bluetooth switch, also read by the Plugin.BLE stand-in.
using System;

namespace Android.Bluetooth
{
    /// <summary>
    /// The phone's one Bluetooth adapter; it starts switched on.
    /// </summary>
    public class BluetoothAdapter
    {
        private static readonly BluetoothAdapter _defaultAdapter = new BluetoothAdapter();

        private BluetoothAdapter()
        {
        }

        /// <summary>
        /// Raised after the switch changed (what Android broadcasts as ActionStateChanged).
        /// </summary>
        public static event EventHandler StateChanged;

        public static BluetoothAdapter DefaultAdapter => _defaultAdapter;

        public bool IsEnabled { get; private set; } = true;

        public bool Enable()
        {
            return Switch(true);
        }

        public bool Disable()
        {
            return Switch(false);
        }

        private bool Switch(bool on)
        {
            if (IsEnabled != on)
            {
                IsEnabled = on;
                StateChanged?.Invoke(this, EventArgs.Empty);
            }
            return true;
        }
    }
}
