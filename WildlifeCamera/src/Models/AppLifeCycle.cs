/*
 * Names the three app lifecycle phases: start, resume and sleep.
 */
namespace WildlifeCamera.Models
{
    public enum AppLifeCycle
    {
        Start,
        Resume,
        Sleep
    }
}
