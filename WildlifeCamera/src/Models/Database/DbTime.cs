/*
 * Stored time settings for one DbSettings row: on/off flag, two start/stop windows, a time format
 * and a stamp flag.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace WildlifeCamera.Models.Database
{
	public class DbTime
	{
		[Key]
		public int Id { get; set; }
		public int SettingsId { get; set; }
		public DbSettings Settings { get; set; }
		public bool Enabled { get; set; }
		/// <summary>
		/// Kept as TimeSpan, while the REST Timings type carries these four as strings.
		/// </summary>
		public TimeSpan Start1 { get; set; }
		public TimeSpan Stop1 { get; set; }
		public TimeSpan Start2 { get; set; }
		public TimeSpan Stop2 { get; set; }
		public DbTimeFormat Format { get; set; }
		public bool StampEnabled { get; set; }
	}
}
