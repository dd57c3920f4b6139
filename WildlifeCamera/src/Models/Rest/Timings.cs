/*
 * JSON time windows: an enabled flag as int and two start/stop pairs sent as strings, which DbTime
 * stores as TimeSpan.
 */
using Newtonsoft.Json;

namespace WildlifeCamera.Models.Rest
{
	public class Timings
	{
		[JsonProperty(PropertyName = "enabled")]
		public int Enabled { get; set; }

		[JsonProperty(PropertyName = "start1")]
		public string Start1 { get; set; }

		[JsonProperty(PropertyName = "stop1")]
		public string Stop1 { get; set; }

		[JsonProperty(PropertyName = "start2")]
		public string Start2 { get; set; }

		[JsonProperty(PropertyName = "stop2")]
		public string Stop2 { get; set; }
	}
}
