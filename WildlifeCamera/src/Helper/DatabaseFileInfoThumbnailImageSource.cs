/*
 * Supplies a Xamarin.Forms image source that yields the thumbnail of the stored file record
 * selected by FileInfoId. The constructor, a binding-context change and a FileInfoId change all
 * call UpdateStream, which replaces the Stream delegate. When that delegate runs, GetStream
 * returns the record's stored Base64 thumbnail. If none is stored, it downloads the thumbnail over
 * REST, saves it to the record and returns it.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using WildlifeCamera.Interfaces.Native;
using WildlifeCamera.Models.Database;
using Xamarin.Forms;

namespace WildlifeCamera.Helper
{
    public class DatabaseFileInfoThumbnailImageSource : StreamImageSource
    {
        public static readonly BindableProperty FileInfoIdProperty = BindableProperty.Create("FileInfoId", typeof(int?), typeof(DatabaseFileInfoThumbnailImageSource), null, BindingMode.OneWay);
        public int? FileInfoId
        {
            get
            {
                return (int?)GetValue(FileInfoIdProperty);
            }

            set
            {
                SetValue(FileInfoIdProperty, value);
            }
        }

        public DatabaseFileInfoThumbnailImageSource()
        {
            // Setting a delegate at once means a source with no id still yields an empty stream.
            UpdateStream();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            UpdateStream();
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == FileInfoIdProperty.PropertyName)
                UpdateStream();
        }

        private void UpdateStream()
        {
            // Copying the id into a local fixes the value this delegate will query; a later id
            // change installs a new delegate.
            var fileInfoId = FileInfoId;
            Stream = (t) => GetStream(t, fileInfoId);
        }

        private async Task<Stream> GetStream(CancellationToken cancellationToken, int? fileInfoId)
        {
            // With no fileInfoId this empty stream is returned unchanged.
            MemoryStream ms = new MemoryStream();

            using (var db = new DatabaseConnector())
            {
                if (fileInfoId.HasValue)
                {
                    DbFileInfo dbFileInfo = await db.GetFileInfoByIdAsync(fileInfoId.Value);

                    // A null or empty Thumbnail means nothing is cached yet, so the image is
                    // fetched for the record's FileId with the caller's cancellation token.
                    if (string.IsNullOrEmpty(dbFileInfo.Thumbnail))
                    {
                        byte[] sourceImage = await RestHelper.Instance.GetThumbAsync(dbFileInfo.FileId, cancellationToken);

                        if (dbFileInfo.Type == DbFileType.Video)
                        {
                            // Video thumbnails are scaled to 192 by 108 by the platform
                            // IImageConverter; photo thumbnails are stored as downloaded.
                            byte[] resizedImage = DependencyService.Get<IImageConverter>().ResizeImage(sourceImage, 192, 108);
                            dbFileInfo.Thumbnail = Convert.ToBase64String(resizedImage);
                            ms = new MemoryStream(resizedImage);
                        }
                        else
                        {
                            dbFileInfo.Thumbnail = Convert.ToBase64String(sourceImage);
                            ms = new MemoryStream(sourceImage);
                        }

                        // Saving the Base64 text lets the next request for this id take the cached
                        // branch without a network call.
                        await db.UpdateFileInfoAsync(dbFileInfo);
                    }
                    else
                        ms = new MemoryStream(Convert.FromBase64String(dbFileInfo.Thumbnail));
                }
            }

            return ms;
        }
    }
}
