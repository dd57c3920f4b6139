/*
 * Platform contract that toggles a wake lock and checks the platform version against a number.
 */
namespace WildlifeCamera.Interfaces.Native
{
    public interface ISystemFunctions
    {
        void SetWakeLock(bool value);

        bool MatchesPlatformVersion(int platformVersion);
    }
}
