/*
 * Per-device name, image and notes, attached to one DbSettings row through SettingsId.
 */
using System.ComponentModel.DataAnnotations;

namespace WildlifeCamera.Models.Database
{
	public class DbDeviceInfos
	{
		[Key]
		public int Id { get; set; }
		public int SettingsId { get; set; }
		public DbSettings Settings { get; set; }
		public string Name { get; set; }
		public string Image { get; set; }

        public string Notes { get; set; }
	}
}
