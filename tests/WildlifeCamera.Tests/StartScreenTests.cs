using System;
using WildlifeCamera.Helper;
using WildlifeCamera.Models.Database;
using WildlifeCamera.Resources.Localization;
using WildlifeCamera.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace WildlifeCamera.Tests
{
    public class StartScreenTests
    {
        /// <summary>
        /// A first start (empty database) ends on the start page with its "add your first camera"
        /// hint; once the database holds two cameras, the start page lists both when it appears again.
        /// </summary>
        [Fact]
        public void StartScreenShowsTheStoredCameras()
        {
            using (var app = new AppHarness())
            {
                // The hint shows before the first load has let go of the page's appearing command.
                var screen = app.WaitFor(s => s.Contains(AppResources.Main_Add_First_Device)
                    && Application.Current.MainPage.Navigation.NavigationStack[0].BindingContext is StartViewModel start
                    && start.AppearingCommand.CanExecute(null));
                Assert.Contains("# " + AppResources.Main_Title, screen);

                using (var db = new DatabaseConnector())
                {
                    foreach (var name in new[] { "Garden", "Forest" })
                    {
                        var device = new DbDevice { DeviceMac = Guid.NewGuid().ToByteArray()[..6], DeviceGuid = Guid.NewGuid().ToString(), Password = "12345678" };
                        device.Settings = new DbSettings { Device = device };
                        device.Settings.DeviceInfos.Name = name;
                        db.AddDeviceAsync(device).GetAwaiter().GetResult();
                    }
                }
                app.Execute("tap ic_info.png");
                app.WaitFor("# < " + AppResources.Info_Title);
                app.Execute("back");

                screen = app.WaitFor("Garden (tap)");
                Assert.Contains("Forest (tap)", screen);
                Assert.DoesNotContain(AppResources.Main_Add_First_Device, screen);
            }
        }
    }
}
