/*
 * JSON body holding the camera's version string under "version".
 */
using Newtonsoft.Json;

namespace WildlifeCamera.Models.Rest
{
    public class CameraVersion
    {
        [JsonProperty(PropertyName = "version")]
        public string Version { get; set; }
    }
}
