/*
 * Decodes image bytes, scales the bitmap to fit the given size while keeping its aspect ratio, and
 * returns the result as PNG bytes whatever the input format was.
 */
using System.IO;
using Android.Content;
using Android.Graphics;
using WildlifeCamera.Interfaces.Native;

namespace WildlifeCamera.Droid.Helpers
{
    public class ImageConverter : IImageConverter
    {
        public byte[] ResizeImage(byte[] imageData, float width, float height)
        {
            var options = new BitmapFactory.Options {InPurgeable = true}; // inPurgeable is used to free up memory while required

            var image = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length, options);

            float newHeight = 0;
            float newWidth = 0;

            var imageHeight = image.Height;
            var imageWidth = image.Width;

            // Portrait images are fitted to the target height, and all others, square ones
            // included, to the target width. For example, 3000x2000 into 600x400 gives ratio 5 and
            // a 600x400 result, while 2000x3000 into height 400 gives ratio 7.5 and width 266
            // after truncation.
            if (imageHeight > imageWidth)
            {
                newHeight = height;
                float ratio = (imageHeight / height);
                newWidth = (imageWidth / ratio);
            }
            else
            {
                newWidth = width;
                float ratio = (imageWidth / width);
                newHeight = (imageHeight / ratio);
            }

            var scaledBitmap = Bitmap.CreateScaledBitmap(image, (int)newWidth, (int)newHeight, true);

            // An image of the target size comes back as the same bitmap, which is recycled below.
            if (scaledBitmap != image)
            {
                image.Recycle();
            }

            using (MemoryStream ms = new MemoryStream())
            {
                scaledBitmap.Compress(Bitmap.CompressFormat.Png, 100, ms);
                // The scaled bitmap is recycled before ToArray, which reads only the memory
                // stream.
                scaledBitmap.Recycle();
                return ms.ToArray();
            }
        }
    }
}
