/*
 * Stored record for one camera, keyed by Id and linked to its settings, file entries and storage
 * cards.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace WildlifeCamera.Models.Database
{
	public class DbDevice
	{
		[Key]
		public int Id { get; set; }
		/// <summary>
		/// Unique across devices through the index added in Contraints.
		/// </summary>
		public byte[] DeviceMac { get; set; }
		public string DeviceGuid { get; set; }
		public string Password { get; set; }
		public DbSettings Settings { get; set; }
		public List<DbFileInfo> FileInfos { get; set; }
		public List<DbStorage> Storages { get; set; }
		public bool DisconnectHintShown { get; set; }
	}
}
