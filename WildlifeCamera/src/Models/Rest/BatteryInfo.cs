/*
 * JSON body carrying the camera's battery reading under the key "battery".
 */
using Newtonsoft.Json;

namespace WildlifeCamera.Models.Rest
{
    public class BatteryInfo
    {
        [JsonProperty(PropertyName = "battery")]
        public int Battery { get; set; }
    }
}
