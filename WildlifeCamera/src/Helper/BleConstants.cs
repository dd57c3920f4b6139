using System;

namespace WildlifeCamera.Helper
{
    /// <summary>
    /// UUIDs and values of the camera's GATT service used by the connect sequence.
    /// </summary>
    public static class BleConstants
    {
        /// <summary>
        /// The camera's GATT service.
        /// </summary>
        public static readonly Guid ServiceUuid = new Guid("5c3a0001-8e1f-4b6d-9a27-3f0e6d1c2b40");
        /// <summary>
        /// Write: the 8 password characters (ASCII).
        /// </summary>
        public static readonly Guid SetPasswordCharacteristicUuid = new Guid("5c3a0002-8e1f-4b6d-9a27-3f0e6d1c2b40");
        /// <summary>
        /// Read: 1 byte, 1 = the last written password was right, 0 = wrong.
        /// </summary>
        public static readonly Guid PasswordResultCharacteristicUuid = new Guid("5c3a0003-8e1f-4b6d-9a27-3f0e6d1c2b40");
        /// <summary>
        /// Write: EnableWifiValue opens the camera's WiFi (SSID = BLE name, WPA password = password);
        /// refused unless the last written password was right.
        /// </summary>
        public static readonly Guid EnableWifiCharacteristicUuid = new Guid("5c3a0004-8e1f-4b6d-9a27-3f0e6d1c2b40");
        public static readonly byte[] EnableWifiValue = { 0x01 };
    }
}
