/*
 * Describes one file picked for download: its id, name, size and type.
 */
using System;

namespace WildlifeCamera.Models
{
	public class DownloadItem
	{
		public enum Type
		{
			Photo,
			Video
		}

		public int FileId { get; set; }
		public string FileName { get; set; }
		public int FileSize { get; set; }
		public int FileType { get; set; }

		public DownloadItem(int fileId, string fileName, int fileSize, int fileType)
		{
			// Only the name is checked; any id, size or type value is accepted as given.
			if (fileName == null)
			{
				throw new ArgumentNullException("fileName", "FileName cannot be NULL");
			}

			FileId = fileId;
			FileName = fileName;
			FileSize = fileSize;
			FileType = fileType;
		}
	}
}
