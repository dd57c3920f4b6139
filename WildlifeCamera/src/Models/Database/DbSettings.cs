/*
 * Root of one device's stored settings; each section is its own entity pointing back here through
 * SettingsId.
 */
using System.ComponentModel.DataAnnotations;

namespace WildlifeCamera.Models.Database
{
	public class DbSettings
	{
		/// <summary>
		/// Creates every section and a new DbDevice up front, so a fresh settings object starts
		/// with no null navigation property.
		/// </summary>
		public DbSettings()
		{
			this.Device = new DbDevice();
			this.DeviceInfos = new DbDeviceInfos();

			this.Recording = new DbRecording();
			this.Photo = new DbPhoto();
			this.Video = new DbVideo();
			this.Time = new DbTime();
			this.System = new DbSystem();
		}

		[Key]
		public int Id { get; set; }
		public int DeviceId { get; set; }
		public DbDevice Device { get; set; }
		public DbDeviceInfos DeviceInfos { get; set; }
		public DbRecording Recording { get; set; }
		public DbPhoto Photo { get; set; }
		public DbVideo Video { get; set; }
		public DbTime Time { get; set; }
		public DbSystem System { get; set; }
	}
}
