// Stand-in for Android.Graphics.Bitmap and BitmapFactory, handed on to SkiaSharp.
using System;
using System.IO;
using SkiaSharp;

namespace Android.Graphics
{
    /// <summary>
    /// A decoded image held as an SKBitmap.
    /// </summary>
    public sealed class Bitmap : Java.Lang.Object
    {
        private SKBitmap _native;

        internal Bitmap(SKBitmap native)
        {
            _native = native;
        }

        public int Width => _native.Width;

        public int Height => _native.Height;

        /// <summary>
        /// Width or height below 1 throws, and the source's own size returns the source itself, as
        /// on Android.
        /// </summary>
        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            if (dstWidth <= 0 || dstHeight <= 0)
            {
                throw new ArgumentException("width and height must be > 0");
            }
            if (dstWidth == src.Width && dstHeight == src.Height)
            {
                return src;
            }
            var info = new SKImageInfo(dstWidth, dstHeight, src._native.ColorType, src._native.AlphaType);
            return new Bitmap(src._native.Resize(info, filter ? SKFilterQuality.Medium : SKFilterQuality.None));
        }

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            using (var image = SKImage.FromBitmap(_native))
            using (var data = image.Encode(format.Format, quality))
            {
                if (data == null)
                {
                    return false;
                }
                data.SaveTo(stream);
                return true;
            }
        }

        public void Recycle()
        {
            _native?.Dispose();
            _native = null;
        }

        public sealed class CompressFormat
        {
            public static readonly CompressFormat Png = new CompressFormat(SKEncodedImageFormat.Png);

            private CompressFormat(SKEncodedImageFormat format)
            {
                Format = format;
            }

            internal SKEncodedImageFormat Format { get; }
        }
    }

    public static class BitmapFactory
    {
        /// <summary>
        /// Decoding options; SkiaSharp manages the memory, so InPurgeable changes nothing.
        /// </summary>
        public class Options
        {
            public bool InPurgeable { get; set; }
        }

        /// <summary>
        /// Null when the bytes are no image SkiaSharp can decode.
        /// </summary>
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length, Options opts)
        {
            var bitmap = SKBitmap.Decode(new ReadOnlySpan<byte>(data, offset, length));
            return bitmap == null ? null : new Bitmap(bitmap);
        }
    }
}
