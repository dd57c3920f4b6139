/*
 * Carries the title, message and cancel-button text for an alert, all set once and read-only
 * afterwards.
 */
using System;

namespace WildlifeCamera.Models
{
	public class DisplayAlertEventArgs : EventArgs
	{
		public string Title { get; private set; }
		public string Message { get; private set; }
		public string Cancel { get; private set; }

		public DisplayAlertEventArgs(string title, string message, string cancel)
		{
			// Arguments are checked in order, so a null title is reported first even when others
			// are null too; empty strings pass.
			if (title == null)
			{
				throw new ArgumentNullException("title", "Title cannot be NULL");
			}

			if (message == null)
			{
				throw new ArgumentNullException("message", "Message cannot be NULL");
			}

			if (cancel == null)
			{
				throw new ArgumentNullException("cancel", "Cancel cannot be NULL");
			}

			Title = title;
			Message = message;
			Cancel = cancel;
		}
	}
}
