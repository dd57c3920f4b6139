/*
 * Saves downloaded photos and videos into a "Wildlife" folder under the shared Pictures or Movies
 * directory, and supplies the database path, a file-exists check and a storage-permission check.
 * Both save methods create the folder, replace slashes in the item name and pick a free file name.
 * They then copy the incoming stream in chunks while reporting progress, and broadcast a media
 * scan so the gallery lists the new file. Videos first go to a temporary file named after the
 * item; VideoConverter writes the destination file from it, and the temporary file is then
 * deleted.
 */
using Android.OS;
using Java.IO;
using System;
using System.IO;
using System.Threading.Tasks;
using WildlifeCamera.Interfaces.Native;

namespace WildlifeCamera.Droid.Helpers
{
    public class FileSystem : IFileSystem
    {
        public string GetDatabasePath()
	    {
			// The database lives in the app's personal documents folder under a fixed file name.
			return Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "wildlifecamera.db");
	    }

        public bool IsFileAvailable(string path)
        {
            return System.IO.File.Exists(path);
        }

        public async Task SavePhotoToGalleryAsync(Stream restStream, string itemName, int itemSize, SaveStatus status)
        {
            if (restStream == null)
            {
                throw new ArgumentNullException(nameof(restStream), "RestStream cannot be NULL");
            }

            if (itemName == null)
            {
                throw new ArgumentNullException(nameof(itemName), "ItemName cannot be NULL");
            }

            var capturesDirectory = "Wildlife";

            var publicDirectory = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures).AbsolutePath;
            var dir = new Java.IO.File(publicDirectory, capturesDirectory);
            // Mkdirs creates Pictures/Wildlife and any missing parents; when the folder already
            // exists it changes nothing.
            dir.Mkdirs();

            // Slashes would otherwise be read as sub-folders, so "A/IMG1.JPG" becomes
            // "A-IMG1.JPG".
            itemName = itemName.Replace("/", "-");

            var filePath = System.IO.Path.Combine(publicDirectory, capturesDirectory, itemName);

            // Each retry puts a fresh four-character GUID prefix on the unprefixed name, giving
            // for example "a1b2-A-IMG1.JPG", so prefixes never pile up. The loop ends at the first
            // free name.
            while (IsFileAvailable(filePath))
            {
                var newGuid = Guid.NewGuid();
                filePath = System.IO.Path.Combine(publicDirectory, capturesDirectory, newGuid.ToString().Substring(0, 4) + "-" + itemName);
            }

            var buffer = new byte[4096];
            // The using block disposes the caller's stream once the copy ends or fails.
            using (restStream)
            {
                using (var fs = new FileStream(filePath, FileMode.Create))
                {
                    double written = 0;
                    while (true)
                    {
                        var read = await restStream.ReadAsync(buffer, 0, buffer.Length);
                        if (read == 0)
                        {
                            break;
                        }

                        await fs.WriteAsync(buffer, 0, read);

                        written += read;
                        // Progress is the fraction of itemSize written so far: 4096 of 8192 bytes
                        // gives 0.5. This holds only while itemSize matches the real stream
                        // length.
                        status?.Invoke(written / itemSize);
                    }
                }
            }

            UpdateGallery(filePath);
        }

        public async Task SaveVideoToGalleryAsync(Stream restStream, string itemName, int itemSize, SaveStatus status)
        {
            if (restStream == null)
            {
                throw new ArgumentNullException(nameof(restStream), "RestStream cannot be NULL");
            }

            if (itemName == null)
            {
                throw new ArgumentNullException(nameof(itemName), "ItemName cannot be NULL");
            }

            var capturesDirectory = "Wildlife";

            var publicDirectory = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryMovies).AbsolutePath;
            var dir = new Java.IO.File(publicDirectory, capturesDirectory);
            dir.Mkdirs();

            itemName = itemName.Replace("/", "-");

            var sourceFilePath = System.IO.Path.Combine(publicDirectory, capturesDirectory, itemName);

            // A file left at the temporary path is removed before the download writes there.
            if (IsFileAvailable(sourceFilePath))
            {
                System.IO.File.Delete(sourceFilePath);
            }

            // ".AVI" in any case is renamed; otherwise source and destination names match and the
            // destination gets a prefix.
            itemName = itemName.Replace(".AVI", ".mp4", StringComparison.OrdinalIgnoreCase);

            var destinationFilePath = System.IO.Path.Combine(publicDirectory, capturesDirectory, itemName);

            // The destination must differ from the temporary source, which the converter reads
            // while writing. "CLIP.AVI" gives source "CLIP.AVI" and destination "CLIP.mp4", while
            // "CLIP.mp4" matches itself and so gets a prefix.
            while (IsFileAvailable(destinationFilePath) || destinationFilePath == sourceFilePath)
            {
                var newGuid = Guid.NewGuid();
                destinationFilePath = System.IO.Path.Combine(publicDirectory, capturesDirectory, newGuid.ToString().Substring(0, 4) + "-" + itemName);
            }

            var buffer = new byte[8192];
            using (restStream)
            {
                using (var fs = new FileStream(sourceFilePath, FileMode.Create))
                {
                    double written = 0;
                    while (true)
                    {
                        var read = await restStream.ReadAsync(buffer, 0, buffer.Length);
                        if (read == 0)
                        {
                            break;
                        }

                        await fs.WriteAsync(buffer, 0, read);

                        written += read;
                        status?.Invoke(written / itemSize);
                    }
                }
            }

            var converter = new VideoConverter();
            // Conversion starts only after the download file is closed, and the temporary file is
            // deleted only after conversion finishes. If conversion throws, the temporary file
            // stays and no scan is sent.
            await converter.ConvertAsync(sourceFilePath, destinationFilePath);

            var file = new Java.IO.File (sourceFilePath);
            file.Delete();

            UpdateGallery(destinationFilePath);
        }

        /// <summary>
        /// True when the app may write to the shared Pictures and Movies folders.
        /// </summary>
        public Task<bool> IsStoragePermissionAllowedAsync()
        {
            // CheckSelfPermission only reads the current grant and never asks the user; the result
            // is wrapped in an already completed task.
            var status = Android.App.Application.Context.CheckSelfPermission(Android.Manifest.Permission.WriteExternalStorage);
            return Task.FromResult(status == Android.Content.PM.Permission.Granted);
        }

        #region Helper

        private void UpdateGallery(string mediaFilePath)
        {
            if (mediaFilePath == null)
            {
                throw new ArgumentNullException(nameof(mediaFilePath), "MediaFilePath cannot be NULL");
            }

            // Broadcasting a scan request for this one file lets the media store index it, so it
            // appears in gallery apps.
            var mediaScanIntent = new Android.Content.Intent(Android.Content.Intent.ActionMediaScannerScanFile);
            var file = new Java.IO.File(mediaFilePath);
            var contentUri = Android.Net.Uri.FromFile(file);
            mediaScanIntent.SetData(contentUri);
            Android.App.Application.Context.SendBroadcast(mediaScanIntent);
        }

        #endregion
    }
}
