/*
 * Stored state of one memory card: its card id, capacity and free space, photo and video counts
 * and sizes, and its file entries.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace WildlifeCamera.Models.Database
{
	public class DbStorage
	{
		[Key]
		public int Id { get; set; }
		/// <summary>
		/// Foreign key to the owning DbDevice.
		/// </summary>
		public int DeviceId { get; set; }
		public DbDevice Device { get; set; }
		public string CardId { get; set; }
		public int Capacity { get; set; }
		public int Available { get; set; }
		public int CountPhotos { get; set; }
		public int CountVideos { get; set; }
		public int SizePhotos { get; set; }
		public int SizeVideos { get; set; }
		public List<DbFileInfo> FileInfos { get; set; }
	}
}
