// Stand-in for Plugin.BLE's abstractions: the enums, records, event args and exceptions the app uses.
using System;

namespace Plugin.BLE.Abstractions
{
    public enum BluetoothState
    {
        Unknown,
        On,
        TurningOff,
        Off
    }

    public enum DeviceState
    {
        Disconnected,
        Connected
    }

    public enum AdvertisementRecordType
    {
        ManufacturerSpecificData = 0xFF
    }

    /// <summary>
    /// One record of a device's advertisement.
    /// </summary>
    public class AdvertisementRecord
    {
        public AdvertisementRecord(AdvertisementRecordType type, byte[] data)
        {
            Type = type;
            Data = data;
        }

        public AdvertisementRecordType Type { get; }
        public byte[] Data { get; }
    }

    /// <summary>
    /// Connection options; the stand-in connects the same way whatever they say.
    /// </summary>
    public struct ConnectParameters
    {
    }
}

namespace Plugin.BLE.Abstractions.EventArgs
{
    public class BluetoothStateChangedArgs : System.EventArgs
    {
        public BluetoothStateChangedArgs(BluetoothState newState)
        {
            NewState = newState;
        }

        public BluetoothState NewState { get; }
    }

    public class DeviceEventArgs : System.EventArgs
    {
        public Contracts.IDevice Device { get; set; }
    }
}

namespace Plugin.BLE.Abstractions.Exceptions
{
    /// <summary>
    /// Connecting failed: Bluetooth is off or the device is not in range.
    /// </summary>
    public class DeviceConnectionException : Exception
    {
        public DeviceConnectionException(Guid deviceId, string deviceName, string message) : base(message + ": " + deviceName + " (" + deviceId + ")")
        {
        }
    }

    /// <summary>
    /// Reading a characteristic failed.
    /// </summary>
    public class CharacteristicReadException : Exception
    {
        public CharacteristicReadException(string message) : base(message)
        {
        }
    }
}
