/*
 * Platform contract for checking Bluetooth and BLE support and for turning Bluetooth on or off.
 */
namespace WildlifeCamera.Interfaces.Native
{
    public interface IBluetooth
    {
        bool SupportsBle();
        bool SupportsBt();

        void EnableBluetooth();
        void DisableBluetooth();

    }
}
