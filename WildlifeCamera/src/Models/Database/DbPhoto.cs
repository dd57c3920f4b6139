/*
 * Stored photo settings for one DbSettings row: size, count, and an interval length with its own
 * on/off flag.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace WildlifeCamera.Models.Database
{
	public class DbPhoto
	{
		[Key]
		public int Id { get; set; }
		public int SettingsId { get; set; }
		public DbSettings Settings { get; set; }
		public DbPhotoSize Size { get; set; }
		public int Count { get; set; }
		public bool IntervalEnabled { get; set; }
		public TimeSpan IntervalLength { get; set; }
	}
}
