using System;
using System.Collections.Generic;
using System.Linq;
using WildlifeCamera.Helper;
using WildlifeCamera.Resources.Localization;
using WildlifeCamera.ViewModels.Bluetooth;
using Xamarin.Forms;
using Xunit;

namespace WildlifeCamera.Tests
{
    public class PairingTests
    {
        /// <summary>
        /// The wizard with the automatic WiFi path stores the camera with the settings it reports
        /// and lists it on the start page under the name it reports (not its BLE name).
        /// </summary>
        [Fact]
        public void PairingStoresTheCamera()
        {
            using (var session = new CameraSession())
            {
                session.Camera.Settings["name"] = "Garten Nord";
                session.Camera.Settings["delay"] = 5;
                session.Camera.Settings["timing"]["start1"] = "06:30";
                session.Camera.Settings["timeout"]["advertising"] = 45;

                session.Pair(false, "Garten Nord");

                using (var db = new DatabaseConnector())
                {
                    var device = db.GetDevicesAsync().Result.Single();
                    Assert.Equal(session.Camera.Mac, device.DeviceMac);
                    Assert.Equal(CameraSession.Password, device.Password);
                    Assert.Equal(session.Camera.Id.ToString(), device.DeviceGuid);
                    Assert.Single(device.Storages);
                    AssertSettingsAreTheCameras(session, device.Settings);
                }
            }
        }

        /// <summary>
        /// Without automatic joining (Android 10) the user joins the camera's WiFi in the settings
        /// screen and the camera is stored; a second scan then lists it as known and it cannot be
        /// chosen.
        /// </summary>
        [Fact]
        public void ManualWifiPairingStoresTheCameraWhichThenScansAsKnown()
        {
            using (var session = new CameraSession(new Dictionary<string, string> { ["ANDROID_SDK_INT"] = "29" }))
            {
                session.Pair(true);

                using (var db = new DatabaseConnector())
                {
                    var device = db.GetDevicesAsync().Result.Single();
                    Assert.Equal(session.Camera.Mac, device.DeviceMac);
                    Assert.Equal(CameraSession.Password, device.Password);
                    AssertSettingsAreTheCameras(session, device.Settings);
                }

                var app = session.App;
                app.Execute("tap " + AppResources.Main_Add);
                app.WaitFor(AppResources.Ble_Wizard_Step_0_Headline, 30);
                app.Execute("tap " + AppResources.Ble_Wizard_Step_0_Next);
                app.WaitFor(AppResources.Ble_Wizard_Step_1_Headline, 30);
                app.Execute("tap " + AppResources.Ble_Wizard_Step_1_Next);
                app.WaitFor(AppResources.Ble_Wizard_Step_2_ListItem_Already_Added, 30);

                // The text screen shows the row disabled; Android still hands a tap on it to the list.
                var selected = OnMainThread(() =>
                {
                    var list = TopPage().FindByName<ListView>("DiscoveredDevicesList");
                    list.NotifyRowTapped(0, list.TemplatedItems[0]);
                    return ((BluetoothAddStep2ViewModel)TopPage().BindingContext).SelectedDevice;
                });
                Assert.Null(selected);
                Assert.Contains("[ " + AppResources.Ble_Wizard_Step_2_Next + " ] (disabled)", app.Screen);
            }
        }

        /// <summary>
        /// A wrong password ends on the Bluetooth error page with the password error, and nothing
        /// is stored.
        /// </summary>
        [Fact]
        public void WrongPasswordEndsOnTheBluetoothErrorPage()
        {
            using (var session = new CameraSession())
            {
                session.StartPairing("87654321");

                session.App.WaitFor(AppResources.Ble_Wizard_Step_5_Headline_Error, 30);
                // The page binds ErrorText into a description that has no {0}, so it is read from
                // the view model.
                Assert.Equal(AppResources.Errors_Password, OnMainThread(() => ((BluetoothAddStep5ErrorViewModel)TopPage().BindingContext).ErrorText));
                using (var db = new DatabaseConnector())
                {
                    Assert.Empty(db.GetDevicesAsync().Result);
                }
            }
        }

        /// <summary>
        /// The phone's back button on the Bluetooth success page runs the page's back command,
        /// which leaves the wizard for the start page; the camera is stored only after the WiFi
        /// steps, so none is listed.
        /// </summary>
        [Fact]
        public void BackAfterBluetoothPairingReturnsToTheStartPage()
        {
            using (var session = new CameraSession())
            {
                session.StartPairing(CameraSession.Password);
                session.App.WaitFor(AppResources.Ble_Wizard_Step_5_Headline_Ok, 30);

                session.App.Execute("back");

                session.App.WaitFor(AppResources.Main_Add_First_Device, 30);
                Assert.IsType<Pages.StartPage>(OnMainThread(TopPage));
            }
        }

        private static void AssertSettingsAreTheCameras(CameraSession session, Models.Database.DbSettings settings)
        {
            var camera = session.Camera.Settings;
            Assert.Equal((string)camera["name"], settings.DeviceInfos.Name);
            Assert.Equal((int)camera["delay"], (int)settings.Recording.Delay.TotalSeconds);
            Assert.Equal((string)camera["photosize"], settings.Photo.Size.GetRestStringValue());
            Assert.Equal((string)camera["timing"]["start1"], settings.Time.Start1.ToString(@"hh\:mm"));
            Assert.Equal((int)camera["timeout"]["advertising"], settings.System.Advertising);
        }

        private static Page TopPage()
        {
            return ((NavigationPage)Xamarin.Forms.Application.Current.MainPage).CurrentPage;
        }

        private static T OnMainThread<T>(Func<T> func)
        {
            return Android.App.Application.MainThread.Invoke(func);
        }
    }
}
