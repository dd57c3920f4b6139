/*
 * Platform contract that resizes image bytes to a given width and height.
 */
namespace WildlifeCamera.Interfaces.Native
{
    public interface IImageConverter
    {
        byte[] ResizeImage(byte[] image, float width, float height);
    }
}
