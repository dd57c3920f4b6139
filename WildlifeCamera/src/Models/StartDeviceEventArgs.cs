/*
 * Event data for starting a device: the id is read-only, the other fields stay settable.
 */
using System;

namespace WildlifeCamera.Models
{
	public class StartDeviceEventArgs : EventArgs
	{
		public int Id { get; private set; }

		public bool NeedsReconnect { get; set; }

		public string DeviceName { get; set; }

		public byte[] DeviceMac { get; set; }

		public string DeviceGuid { get; set; }

		public string Password { get; set; }

		/// <summary>
		/// Full form, taking MAC, name, GUID and password as given.
		/// </summary>
		public StartDeviceEventArgs(int id, bool needsReconnect, byte[] deviceMac, string deviceName, string deviceGuid, string password)
		{
			Id = id;
			NeedsReconnect = needsReconnect;

			DeviceMac = deviceMac;
			DeviceName = deviceName;
			DeviceGuid = deviceGuid;

			Password = password;
		}

		/// <summary>
		/// Id-only form: NeedsReconnect is false and MAC, name, GUID and password are null.
		/// </summary>
		public StartDeviceEventArgs(int id)
		{
			Id = id;
			NeedsReconnect = false;

			DeviceMac = null;
			DeviceName = null;
			DeviceGuid = null;

			Password = null;
		}
	}
}
