/*
 * JSON description of one file: id, numeric type, name, timestamp and size.
 */
using Newtonsoft.Json;

namespace WildlifeCamera.Models.Rest
{
	public class FileInfo
	{
		[JsonProperty(PropertyName = "id")]
		public int Id { get; set; }

		[JsonProperty(PropertyName = "type")]
		public int Type { get; set; }

		[JsonProperty(PropertyName = "name")]
		public string Name { get; set; }

		/// <summary>
		/// Arrives as a plain int, whereas DbFileInfo stores a DateTime.
		/// </summary>
		[JsonProperty(PropertyName = "timestamp")]
		public int TimeStamp { get; set; }

		[JsonProperty(PropertyName = "size")]
		public int Size { get; set; }
	}
}
