/*
 * Platform service that exposes the app's version as a string.
 */
namespace WildlifeCamera.Interfaces.Native
{
    public interface IAppInfos
    {
        string AppVersion { get; }
    }
}
