/*
 * JSON object of four integer timing values, all under lowercase keys; Settings holds it under the
 * key "timeout".
 */
using Newtonsoft.Json;

namespace WildlifeCamera.Models.Rest
{
	public class DeepSleeps
	{
		[JsonProperty(PropertyName = "advertising")]
		public int Advertising { get; set; }

		[JsonProperty(PropertyName = "sleepnormalfast")]
		public int SleepNormalFast { get; set; }

		[JsonProperty(PropertyName = "sleepnormalslow")]
		public int SleepNormalSlow { get; set; }

		[JsonProperty(PropertyName = "sleepnormalthreshold")]
		public int SleepNormalThreshold { get; set; }
	}
}
