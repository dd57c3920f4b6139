/*
 * Event data carrying either a list of items to download or a list of file ids to delete.
 */
using System;
using System.Collections.Generic;

namespace WildlifeCamera.Models
{
	public class SelectedMediasEventArgs : EventArgs
	{
		public List<DownloadItem> DownloadFileList { get; set; }
		public List<int> DeleteFileList { get; set; }

		/// <summary>
		/// Each constructor fills one list and leaves the other null.
		/// </summary>
		public SelectedMediasEventArgs(List<DownloadItem> downloadFileList)
		{
			DownloadFileList = downloadFileList;
		}

		public SelectedMediasEventArgs(List<int> deleteFileList)
		{
			DeleteFileList = deleteFileList;
		}
	}
}
