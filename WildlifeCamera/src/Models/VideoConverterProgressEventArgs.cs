/*
 * Event data carrying a progress percentage as a float, fixed at construction.
 */
using System;

namespace WildlifeCamera.Models
{
	public class VideoConverterProgressEventArgs : EventArgs
	{
		private readonly float _percent;

		public float Percent
		{
			get { return _percent; }
		}

		public VideoConverterProgressEventArgs(float percent)
		{
			_percent = percent;
		}
	}
}
