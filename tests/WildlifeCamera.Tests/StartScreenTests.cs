using WildlifeCamera.Resources.Localization;
using Xunit;

namespace WildlifeCamera.Tests
{
    public class StartScreenTests
    {
        /// <summary>
        /// A first start (empty database) ends on the start page with its "add your first camera" hint.
        /// </summary>
        [Fact]
        public void FirstStartShowsAddFirstCamera()
        {
            using (var app = new AppHarness())
            {
                var screen = app.WaitFor(AppResources.Main_Add_First_Device);

                Assert.Contains("# " + AppResources.Main_Title, screen);
            }
        }
    }
}
