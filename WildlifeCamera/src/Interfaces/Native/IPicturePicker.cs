/*
 * Platform contract that returns a picked image as a stream, asynchronously.
 */
using System.IO;
using System.Threading.Tasks;

namespace WildlifeCamera.Interfaces.Native
{
    public interface IPicturePicker
    {
        Task<Stream> GetImageStreamAsync();
    }
}
