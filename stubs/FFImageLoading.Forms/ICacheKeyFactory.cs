// Stand-in for FFImageLoading.Forms' cache key factory interface (Xamarin.FFImageLoading.Forms).
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    /// <summary>
    /// Gives the key under which CachedImage caches the image of a source.
    /// </summary>
    public interface ICacheKeyFactory
    {
        string GetKey(ImageSource imageSource, object bindingContext);
    }
}
