/*
 * Stored recording mode and delay for one DbSettings row, linked back through SettingsId.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace WildlifeCamera.Models.Database
{
	public class DbRecording
	{
		[Key]
		public int Id { get; set; }
		public int SettingsId { get; set; }
		public DbSettings Settings { get; set; }
		public DbRecordingMode Mode { get; set; }
		public TimeSpan Delay { get; set; }
	}
}
