// Stand-in for FFImageLoading.Transformations.CircleTransformation (Xamarin.FFImageLoading.Transformations).
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    /// <summary>
    /// Crops the image to a circle with a border of BorderSize in BorderHexColor ("#RRGGBB").
    /// Kept in the image's list; the stand-in image is not drawn.
    /// </summary>
    public class CircleTransformation : ITransformation
    {
        public double BorderSize { get; set; }

        public string BorderHexColor { get; set; }
    }
}
