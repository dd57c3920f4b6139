/*
 * JSON form of the full camera settings, each property bound to a lowercase key through
 * Newtonsoft.Json. Unlike the Db types, flags such as IntervalEnabled, BeepSound and RecordSound
 * are ints here, and photo size, video size and language are strings.
 */
using Newtonsoft.Json;

namespace WildlifeCamera.Models.Rest
{
	public class Settings
	{
		[JsonProperty(PropertyName = "mode")]
		public int Mode { get; set; }

		[JsonProperty(PropertyName = "photosize")]
		public string PhotoSize { get; set; }

		[JsonProperty(PropertyName = "videosize")]
		public string VideoSize { get; set; }

		[JsonProperty(PropertyName = "photocount")]
		public int PhotoCount { get; set; }

		[JsonProperty(PropertyName = "videolength")]
		public int VideoLength { get; set; }

		[JsonProperty(PropertyName = "delay")]
		public int Delay { get; set; }

		[JsonProperty(PropertyName = "intervalenabled")]
		public int IntervalEnabled { get; set; }

		[JsonProperty(PropertyName = "intervallength")]
		public int IntervalLength { get; set; }

		[JsonProperty(PropertyName = "beepsound")]
		public int BeepSound { get; set; }

		[JsonProperty(PropertyName = "recordsound")]
		public int RecordSound { get; set; }

		[JsonProperty(PropertyName = "autooff")]
		public int AutoOff { get; set; }

		[JsonProperty(PropertyName = "lightingtime")]
		public int LightingTime { get; set; }

		[JsonProperty(PropertyName = "irlight")]
		public int IrLight { get; set; }

		/// <summary>
		/// Nested object with the enabled flag and two start/stop windows, all as JSON values
		/// rather than TimeSpan.
		/// </summary>
		[JsonProperty(PropertyName = "timing")]
		public Timings Timing { get; set; }

		/// <summary>
		/// The "timeout" key maps to the DeepSleeps object holding advertising and sleep timing
		/// values.
		/// </summary>
		[JsonProperty(PropertyName = "timeout")]
		public DeepSleeps DeepSleep { get; set; }

		[JsonProperty(PropertyName = "timeformat")]
		public int TimeFormat { get; set; }

		/// <summary>
		/// A plain integer here, while DbTime keeps a bool StampEnabled.
		/// </summary>
		[JsonProperty(PropertyName = "timestamp")]
		public int TimeStamp { get; set; }

		[JsonProperty(PropertyName = "name")]
		public string Name { get; set; }

		[JsonProperty(PropertyName = "tvoutput")]
		public int TvOutput { get; set; }

		[JsonProperty(PropertyName = "language")]
		public string Language { get; set; }
	}
}
