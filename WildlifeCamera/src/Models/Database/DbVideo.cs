/*
 * Stored video settings for one DbSettings row: size, length and whether sound is recorded.
 */
using System.ComponentModel.DataAnnotations;

namespace WildlifeCamera.Models.Database
{
	public class DbVideo
	{
		[Key]
		public int Id { get; set; }
		public int SettingsId { get; set; }
		public DbSettings Settings { get; set; }
		public DbVideoSize Size { get; set; }
		public int Length { get; set; }
		public bool RecordSound { get; set; }
	}
}
