/*
 * Stored entry for one file on a card, tied to its DbStorage row through StorageId.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace WildlifeCamera.Models.Database
{
	public class DbFileInfo
	{
		[Key]
		public int Id { get; set; }
		/// <summary>
		/// Kept apart from the Id key, which numbers the database row.
		/// </summary>
		public int FileId { get; set; }
		public int StorageId { get; set; }
		public DbStorage Storage { get; set; }
		public DbFileType Type { get; set; }
		public string Name { get; set; }
		public DateTime TimeStamp { get; set; }
		public int Size { get; set; }
		public string Thumbnail { get; set; }
	}
}
