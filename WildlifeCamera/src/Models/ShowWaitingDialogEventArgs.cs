/*
 * Event data with one flag telling whether a waiting dialog should be shown.
 */
using System;

namespace WildlifeCamera.Models
{
	public class ShowWaitingDialogEventArgs : EventArgs
	{
		public bool ShowDialog { get; set; }


		public ShowWaitingDialogEventArgs(bool showDialog)
		{
			ShowDialog = showDialog;
		}
	}
}
