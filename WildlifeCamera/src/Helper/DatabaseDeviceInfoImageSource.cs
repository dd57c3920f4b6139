using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace WildlifeCamera.Helper
{
    /// <summary>
    /// This class provides an image source for a connected devices info image. The device
    /// is identified by its id in the SQLite database. The image is automatically updated whenever
    /// the binding context changes. This allows this class to be used in styles and lists
    /// </summary>
    public class DatabaseDeviceInfoImageSource : StreamImageSource
    {
        /// <summary>
        /// This bindable property stores the id of the device for which the image should be loaded
        /// </summary>
        public static readonly BindableProperty DeviceIdProperty =
            BindableProperty.Create(
                "DeviceId",
                typeof(int?),
                typeof(DatabaseDeviceInfoImageSource),
                null);

        /// <summary>
        /// The id of the device for which the image should be loaded
        /// </summary>
        public int? DeviceId
        {
            get => (int?)GetValue(DeviceIdProperty);
            set => SetValue(DeviceIdProperty, value);
        }

        public DatabaseDeviceInfoImageSource()
        {
            UpdateStream();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            UpdateStream();
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            UpdateStream();
        }

        private void UpdateStream()
        {
            // Only the loader delegate is swapped here; the database is read when the image loader
            // invokes it, so each change just points it at the current DeviceId.
            Stream = cancellationToken => GetStream(cancellationToken);
        }

        private async Task<Stream> GetStream(CancellationToken cancellationToken)
        {
            // With no DeviceId or no stored image, the result is an empty stream, never null.
            MemoryStream ms = new MemoryStream();
            // The connector is disposed before returning, so the stream holds its own copy of the
            // bytes.
            using (var db = new DatabaseConnector())
            {
                if (DeviceId != null)
                {
                    Models.Database.DbDevice dbDevice = await db.GetDeviceByIdAsync(DeviceId.Value);
                    if (!string.IsNullOrEmpty(dbDevice.Settings.DeviceInfos.Image))
                    {
                        // The image is stored as Base64 text; malformed text makes
                        // FromBase64String throw FormatException.
                        byte[] data = Convert.FromBase64String(dbDevice.Settings.DeviceInfos.Image);
                        ms = new MemoryStream(data);
                    }
                }
            }
            return ms;
        }
    }
}
