// Stand-in for FFImageLoading's cache type enum (Xamarin.FFImageLoading).
namespace FFImageLoading.Cache
{
    /// <summary>
    /// Where CachedImage keeps loaded images; None loads the source every time.
    /// </summary>
    public enum CacheType
    {
        None
    }
}
