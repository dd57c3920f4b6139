/*
 * Holds one saved device's MAC, GUID, id, name, password and Xamarin.Forms image, copied from the
 * constructor without checks, so any may be null.
 */
using Xamarin.Forms;

namespace WildlifeCamera.Models
{
	public class StartDevice
	{
		public byte[] DeviceMac { get; set; }
		public string DeviceGuid { get; set; }
		public int Id { get; set; }
		public string Name { get; set; }
		public string Password { get; set; }
		public ImageSource Image { get; set; }


		public StartDevice(byte[] deviceMac, string deviceGuid, int id, string name, string password, ImageSource image)
		{
			DeviceMac = deviceMac;
			DeviceGuid = deviceGuid;
			Id = id;
			Name = name;
			Password = password;
			Image = image;
		}
	}
}
