// Stand-in for FFImageLoading's transformation interface (Xamarin.FFImageLoading).
namespace FFImageLoading.Work
{
    /// <summary>
    /// An image transformation listed in CachedImage.Transformations.
    /// </summary>
    public interface ITransformation
    {
    }
}
