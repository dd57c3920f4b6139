/*
 * Event data reporting that an item of a given DbFileType was selected or deselected, both
 * read-only after construction.
 */
using System;
using WildlifeCamera.Models.Database;

namespace WildlifeCamera.Models
{
	public class SelectedItemEventArgs : EventArgs
	{

		public SelectedItemEventArgs(DbFileType fileType, bool selectionState)
		{
			SelectionState = selectionState;
			FileType = fileType;
		}

		public DbFileType FileType { get; private set; }

		public bool SelectionState { get; private set; }
	}
}
