/*
 * JSON error reply pairing a numeric code under "error" with its text under "errorstring".
 */
using Newtonsoft.Json;

namespace WildlifeCamera.Models.Rest
{
    public class ErrorResponse
    {
        [JsonProperty(PropertyName = "error")]
        public int Error { get; set; }

		[JsonProperty(PropertyName = "errorstring")]
		public string ErrorString { get; set; }
    }
}
