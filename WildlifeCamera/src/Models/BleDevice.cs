/*
 * Wraps a scanned Plugin.BLE device, copying its id and name and taking a six-byte MAC and the raw
 * manufacturer data from its advertisement records. Equality needs both the id string and the
 * manufacturer bytes to match, while the hash uses the id alone.
 */
using System;
using System.Linq;
using Plugin.BLE.Abstractions.Contracts;

namespace WildlifeCamera.Models
{
	public class BleDevice : IEquatable<BleDevice>
	{
		private string _deviceName;
		public string DeviceGuid { get; set; }
		public byte[] DeviceMac { get; set; }
		public byte[] ManufacturerSpecificData { get; set; }
		public IDevice Device { get; set; }

		public string DeviceName
		{
			get
			{
				return _deviceName;
			}
			set
			{
				_deviceName = value;
			}
		}

		public BleDevice(IDevice device)
		{
			if (device == null)
			{
				throw new ArgumentNullException("device", "Device cannot be NULL");
			}

			Device = device;

			DeviceGuid = device.Id.ToString();
			DeviceName = device.Name;

			// If several manufacturer-specific records holding a MAC are advertised, the last one
			// wins for both fields.
			foreach (var p in device.AdvertisementRecords)
			{
				if (p.Type == Plugin.BLE.Abstractions.AdvertisementRecordType.ManufacturerSpecificData && p.Data.Length >= 8)
				{
					ManufacturerSpecificData = p.Data;
					DeviceMac = new byte[6];
					// Takes bytes 2..7 of the record as the MAC; a record shorter than 8 bytes
					// holds none and is passed over.
					Array.Copy(p.Data, 2, DeviceMac, 0, 6);
				}
			}
		}

		/// <summary>
		/// Hashes only the id, which Equals also requires to match, so equal devices share a hash;
		/// a null id hashes to 0.
		/// </summary>
		public override int GetHashCode()
		{
			return DeviceGuid != null ? DeviceGuid.GetHashCode() : 0;
		}

		public override bool Equals(Object other)
		{
			if (other == null)
				return false;
			return this.Equals(other as BleDevice);
		}

		public bool Equals(BleDevice other)
		{
			if (other == null)
				return false;

			// StructuralEqualityComparer compares the arrays byte by byte, so separate but
			// identical arrays count as equal, and two null arrays match.
			if (other.DeviceGuid == DeviceGuid && System.Collections.StructuralComparisons.StructuralEqualityComparer.Equals(other.ManufacturerSpecificData, ManufacturerSpecificData))
			{
				return true;
			}

			return false;
		}


		public string GetFormattedMacAddress()
		{
			// Writes each MAC byte as two uppercase hex digits joined by colons, e.g. bytes 0A 1B
			// 2C 3D 4E 5F give "0A:1B:2C:3D:4E:5F".
			return string.Join(":", DeviceMac.Select(x => string.Format("{0:X2}", x)));
		}
	}
}
