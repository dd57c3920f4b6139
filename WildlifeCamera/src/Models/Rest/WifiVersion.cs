/*
 * JSON body holding a Wi-Fi version string under "version".
 */
using Newtonsoft.Json;

namespace WildlifeCamera.Models.Rest
{
    public class WifiVersion
    {
        [JsonProperty(PropertyName = "version")]
        public string Version { get; set; }
    }
}
