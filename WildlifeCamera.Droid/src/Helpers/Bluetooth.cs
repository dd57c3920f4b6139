/*
 * Switches the device's Bluetooth adapter on or off and reports whether the hardware offers
 * classic Bluetooth or Bluetooth Low Energy. The switch methods check the current state first, and
 * the support checks read package-manager features.
 */
using Android.Bluetooth;
using Android.OS;
using WildlifeCamera.Interfaces.Native;
using Android.App;
using Android.Content;

namespace WildlifeCamera.Droid.Helpers
{
    public class Bluetooth : IBluetooth
    {
        public void EnableBluetooth()
        {
            BluetoothAdapter blAdapter = BluetoothAdapter.DefaultAdapter;
            // A null default adapter means the device has no Bluetooth, so both switch methods
            // then do nothing.
            if (blAdapter != null)
            {
                if (!blAdapter.IsEnabled)
                {
                    // Enable only starts the switch; it does not wait until the adapter is on.
                    blAdapter.Enable();
                }
            }
        }

        public void DisableBluetooth()
        {
            BluetoothAdapter blAdapter = BluetoothAdapter.DefaultAdapter;
            if (blAdapter != null)
            {
                if (blAdapter.IsEnabled)
                {
                    blAdapter.Disable();
                }
            }
        }

        public bool SupportsBle()
        {
            // This reports hardware support only; it says nothing about whether the adapter is
            // currently on.
            return Application.Context.PackageManager.HasSystemFeature(Android.Content.PM.PackageManager.FeatureBluetoothLe);
        }

        /// <summary>
        /// Checks for classic Bluetooth.
        /// </summary>
        public bool SupportsBt()
        {
            return Application.Context.PackageManager.HasSystemFeature(Android.Content.PM.PackageManager.FeatureBluetooth);
        }
    }
}
