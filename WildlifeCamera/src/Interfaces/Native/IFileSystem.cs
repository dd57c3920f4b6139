/*
 * Platform file services: the database path, file existence, the storage permission check, and
 * asynchronous saving of a stream into the gallery as a photo or a video. Save progress is
 * reported through a SaveStatus callback that receives a double.
 */
using System.IO;
using System.Threading.Tasks;

namespace WildlifeCamera.Interfaces.Native
{
    public delegate void SaveStatus(double total);

    public interface IFileSystem
    {
        string GetDatabasePath();
        bool IsFileAvailable(string path);
        Task SavePhotoToGalleryAsync(Stream restStream, string itemName, int itemSize, SaveStatus status);
        Task SaveVideoToGalleryAsync(Stream restStream, string itemName, int itemSize, SaveStatus status);

        Task<bool> IsStoragePermissionAllowedAsync();
    }
}
