/*
 * JSON report of one memory card: capacity, free space, photo and video counts and sizes, and the
 * card id.
 */
using Newtonsoft.Json;

namespace WildlifeCamera.Models.Rest
{
	public class Storage
	{
		[JsonProperty(PropertyName = "capacity")]
		public int Capacity { get; set; }

		[JsonProperty(PropertyName = "available")]
		public int Available { get; set; }

		[JsonProperty(PropertyName = "countphotos")]
		public int CountPhotos { get; set; }

		[JsonProperty(PropertyName = "countvideos")]
		public int CountVideos { get; set; }

		[JsonProperty(PropertyName = "sizephotos")]
		public int SizePhotos { get; set; }

		[JsonProperty(PropertyName = "sizevideos")]
		public int SizeVideos { get; set; }

		/// <summary>
		/// The only string field; the other six are ints, the same set that DbStorage stores.
		/// </summary>
		[JsonProperty(PropertyName = "cardid")]
		public string CardId { get; set; }
	}
}
