using System.IO;
using Android.Content;
using Android.Graphics;
using WildlifeCamera.Interfaces.Native;

namespace WildlifeCamera.Droid.Helpers
{
    public class ImageConverter : IImageConverter
    {
        /// <summary>
        /// Keeps the aspect ratio: the longer side is fitted to height for portrait or width
        /// otherwise, e.g. 4000x3000 with width 800 gives 800x600. Smaller images are scaled up.
        /// </summary>
        public byte[] ResizeImage(byte[] imageData, float width, float height)
        {
            var options = new BitmapFactory.Options {InPurgeable = true}; // inPurgeable is used to free up memory while required

            var image = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length, options);

            float oldheigth = 0;
            float oldwidth = 0;

            var _heigth = image.Height;
            var _width  = image.Width;

            if (_heigth > _width)
            {
                oldheigth = height;
                float x = (_heigth / height);
                oldwidth = (_width / x);
            }
            else
            {
                oldwidth = width;
                float y = (_width / width);
                oldheigth = (_heigth / y);
            }

            // Sizes are truncated to whole pixels; a result of 0 makes CreateScaledBitmap throw.
            var scaledBitmap = Bitmap.CreateScaledBitmap(image, (int)oldwidth, (int)oldheigth, true);

            // An image of the target size comes back as the same bitmap, which is recycled below.
            if (scaledBitmap != image)
            {
                image.Recycle();
            }

            using (MemoryStream ms = new MemoryStream())
            {
                // PNG ignores the quality value, so the output is lossless and can be larger than
                // the input.
                scaledBitmap.Compress(Bitmap.CompressFormat.Png, 100, ms);
                scaledBitmap.Recycle();
                return ms.ToArray();
            }
        }
    }
}
