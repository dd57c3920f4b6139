using System.IO;
using WildlifeCamera.Resources.Localization;
using Xunit;

namespace WildlifeCamera.Tests
{
    public class AppInfoTests
    {
        /// <summary>
        /// The info page shows the version the Droid assembly carries.
        /// </summary>
        [Fact]
        public void InfoPageShowsTheAppVersion()
        {
            using (var app = new AppHarness())
            {
                var screen = OpenInfoPage(app);

                Assert.Contains(AppResources.Info_Version_Nr + " " + typeof(Droid.MainActivity).Assembly.GetName().Version.ToString(3) + "\n", screen);
            }
        }

        /// <summary>
        /// Crash reporting switched off stays off after the app restarts with the same HOME.
        /// </summary>
        [Fact]
        public void CrashReportingOffSurvivesARestart()
        {
            var home = Directory.CreateTempSubdirectory("wildlifecamera-info").FullName;
            try
            {
                using (var app = new AppHarness(home: home))
                {
                    Assert.Contains("switch: on", OpenInfoPage(app));
                    app.Execute("toggle switch:");
                    app.WaitFor("switch: off", 30);
                }

                using (var app = new AppHarness(home: home))
                {
                    Assert.Contains("switch: off", OpenInfoPage(app));
                }
            }
            finally
            {
                Directory.Delete(home, true);
            }
        }

        /// <summary>
        /// Opens the info page from the start page's toolbar and returns it once its version shows.
        /// </summary>
        private static string OpenInfoPage(AppHarness app)
        {
            app.WaitFor("# " + AppResources.Main_Title, 30);
            app.Execute("tap [toolbar] ic_info");
            return app.WaitFor(AppResources.Info_Version_Nr + " ", 30);
        }
    }
}
