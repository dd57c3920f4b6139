/*
 * Builds FFImageLoading cache keys so that thumbnails from DatabaseFileInfoThumbnailImageSource
 * are cached per FileInfoId.
 */
using System;
using FFImageLoading;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace WildlifeCamera.Helper
{
    public class DatabaseFileInfoThumbnailKeyFactory : ICacheKeyFactory
	{
		public string GetKey(ImageSource imageSource, object bindingContext)
		{
			if(imageSource is null)
                throw new ArgumentNullException();

            // Image sources of any other type get no key from this factory.
            if(!(imageSource is DatabaseFileInfoThumbnailImageSource source))
                return null;

            // With id 42 the key is "DatabaseFileInfoThumbnailImageSource-42". Without an id it
            // stays "DatabaseFileInfoThumbnailImageSource-", so all sources without an id share
            // that one key.
            string key = string.Format("{0}-", typeof(DatabaseFileInfoThumbnailImageSource).Name);
		
			if(source.FileInfoId.HasValue)
                key += source.FileInfoId.Value.ToString();

			return key;
		}
	}
}
