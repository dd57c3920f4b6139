/*
 * JSON reply carrying a MAC address as a string under "mac".
 */
using Newtonsoft.Json;

namespace WildlifeCamera.Models.Rest
{
    public class Ping
    {
        [JsonProperty(PropertyName = "mac")]
        public string Mac { get; set; }
    }
}
