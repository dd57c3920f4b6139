/*
 * JSON body with a single "busy" flag, read through Newtonsoft.Json.
 */
using Newtonsoft.Json;

namespace WildlifeCamera.Models.Rest
{
	public class BusyResponse
	{
		[JsonProperty(PropertyName = "busy")]
		public bool Busy { get; set; }
	}
}
