/*
 * Turns the device wake lock on or off by passing the flag to the ISystemFunctions implementation
 * that the Xamarin.Forms DependencyService resolves.
 */
using WildlifeCamera.Interfaces.Native;
using Xamarin.Forms;

namespace WildlifeCamera.Helper
{
    public class SystemFunctionsHelper
    {
        private static SystemFunctionsHelper _instance;
        public static SystemFunctionsHelper Instance => _instance ?? (_instance = new SystemFunctionsHelper());

        public SystemFunctionsHelper()
        {
        }

        public static void SetWakeLock(bool value)
        {
            DependencyService.Get<ISystemFunctions>().SetWakeLock(value);
        }
    }
}
