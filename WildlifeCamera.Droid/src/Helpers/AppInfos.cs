using WildlifeCamera.Interfaces.Native;

namespace WildlifeCamera.Droid.Helpers
{
    public class AppInfos : IAppInfos
    {
        /// <summary>
        /// The version the Droid assembly carries, e.g. "1.0.0".
        /// </summary>
        public string AppVersion => typeof(AppInfos).Assembly.GetName().Version.ToString(3);
    }
}
