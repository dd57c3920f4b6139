/*
 * Builds FFImageLoading cache keys for DatabaseDeviceInfoImageSource, so cached images are kept
 * apart by device id.
 */
using FFImageLoading.Forms;
using System;
using Xamarin.Forms;

namespace WildlifeCamera.Helper
{
    public class DatabaseDeviceInfoKeyFactory : ICacheKeyFactory
    {
        public string GetKey(ImageSource imageSource, object bindingContext)
        {
            if (imageSource == null) throw new ArgumentNullException();
            var source = imageSource as DatabaseDeviceInfoImageSource;
            // Other image source types get a null key instead of an error.
            if (source == null) return null;
            string ret = $"{typeof(DatabaseDeviceInfoImageSource).Name}-";
            // Device 5 gives "DatabaseDeviceInfoImageSource-5"; every source without an id shares
            // the bare prefix key.
            if (source.DeviceId != null) ret += source.DeviceId.Value.ToString();
            return ret;
        }
    }
}
