/*
 * JSON body with a "time" value, held as a long.
 */
using Newtonsoft.Json;

namespace WildlifeCamera.Models.Rest
{
    public class TimeInfo
    {
        [JsonProperty(PropertyName = "time")]
        public long Time { get; set; }
    }
}
