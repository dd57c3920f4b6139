/*
 * Keeps the current activity's screen on or lets it sleep, and compares the device API level with
 * a given one.
 */
using Android.OS;
using Plugin.CurrentActivity;
using WildlifeCamera.Interfaces.Native;

namespace WildlifeCamera.Droid.Helpers
{
    public class SystemFunctions : ISystemFunctions
    {
        public void SetWakeLock(bool value)
        {
            var window = CrossCurrentActivity.Current.Activity.Window;

            if (value)
            {

                window.SetFlags(Android.Views.WindowManagerFlags.KeepScreenOn, Android.Views.WindowManagerFlags.KeepScreenOn);
            }
            else
            {

                window.ClearFlags(Android.Views.WindowManagerFlags.KeepScreenOn);

            }
        }


        public bool MatchesPlatformVersion(int platformVersion)
        {
            // The check is inclusive: on API level 28, the values 26 and 28 give true and 29 gives
            // false.
            return (int)Build.VERSION.SdkInt >= platformVersion;
        }
    }
}
