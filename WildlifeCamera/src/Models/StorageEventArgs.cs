/*
 * Event data carrying a single read-only integer id.
 */
using System;

namespace WildlifeCamera.Models
{
	public class StorageEventArgs : EventArgs
	{
		public int Id { get; private set; }

		public StorageEventArgs(int id)
		{
			Id = id;
		}
	}
}
