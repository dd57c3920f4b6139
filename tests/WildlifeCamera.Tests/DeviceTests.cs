using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Net.Wifi;
using WildlifeCamera.Helper;
using WildlifeCamera.Resources.Localization;
using WildlifeCamera.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace WildlifeCamera.Tests
{
    /// <summary>
    /// A stored camera: its device page (direct or through the reconnect flow), the overview, the
    /// disconnect and the important WiFi firmware update.
    /// </summary>
    public class DeviceTests
    {
        #region Helpers

        private static string Connected => "] " + AppResources.DevicePage_Connected;

        private static string Disconnected => "] " + AppResources.DevicePage_Disconnected;

        /// <summary>
        /// Taps the stored camera on the start page, once the start page takes taps again (its
        /// command drops taps for 750 ms after the last one).
        /// </summary>
        private static void TapCamera(CameraSession session)
        {
            session.App.WaitFor(s => s.Contains(session.Camera.Name + " (tap)")
                && Application.Current.MainPage.Navigation.NavigationStack[0].BindingContext is StartViewModel start
                && start.OpenDevicePageCommand.CanExecute(null), 30);
            session.App.Execute("tap " + session.Camera.Name);
        }

        /// <summary>
        /// Waits for the device page with the camera connected and its battery read.
        /// </summary>
        private static string WaitForConnectedDevicePage(CameraSession session)
        {
            return session.App.WaitFor(s => s.Contains(AppResources.DevicePage_Overview) && s.Contains(Connected) && s.Contains(session.Camera.Battery + " %"), 30);
        }

        /// <summary>
        /// Sets the stored password of the only camera in the database.
        /// </summary>
        private static void SetStoredPassword(string password)
        {
            using (var db = new DatabaseConnector())
            {
                var device = db.GetDevicesAsync().Result.Single();
                device.Password = password;
                db.UpdateDeviceAsync(device).Wait();
            }
        }

        #endregion

        /// <summary>
        /// A stored, joined camera opens its device page at once with mode, battery and storage
        /// read from the camera, and its overview shows the camera's figures.
        /// </summary>
        [Fact]
        public void JoinedCameraOpensWithStatusAndOverview()
        {
            using (var session = new CameraSession())
            {
                session.Pair();
                session.Camera.Settings["mode"] = 1;
                session.Camera.Battery = 42;
                session.Camera.CapacityMb = 1000;
                // A reconnect would write the password over BLE again.
                session.Camera.PasswordAccepted = false;
                var mb = " " + AppResources.Overview_Storage_Mb;

                TapCamera(session);
                var screen = WaitForConnectedDevicePage(session);

                Assert.False(session.Camera.PasswordAccepted);
                Assert.Contains(AppResources.SettingsRecording_Mode_Video, screen);
                Assert.Contains($"998{mb} / 1000{mb}", screen);

                session.App.Execute("tap " + AppResources.DevicePage_Overview);
                screen = session.App.WaitFor($"2 {AppResources.Overview_Photos_Many} (1{mb})", 30);
                Assert.Contains(AppResources.SettingsRecording_Mode_Video, screen);
                Assert.Contains("42 %", screen);
                Assert.Contains("1000" + mb, screen);
                Assert.Contains("998" + mb, screen);
                Assert.Contains($"1 {AppResources.Overview_Videos_Many} (1{mb})", screen);
            }
        }

        /// <summary>
        /// A stored camera that is not joined goes through the reconnect flow to its connected
        /// device page: automatically below Android 10, through the WiFi settings from Android 10 on.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void UnjoinedCameraReconnects(bool manual)
        {
            // The harness restores ANDROID_SDK_INT, so pairing runs the automatic path and the
            // reconnect the manual one.
            using (var session = new CameraSession(new Dictionary<string, string> { ["ANDROID_SDK_INT"] = "28" }))
            {
                session.Pair();
                WifiManager.Instance.Disconnect();
                if (manual)
                {
                    System.Environment.SetEnvironmentVariable("ANDROID_SDK_INT", "29");
                }

                TapCamera(session);
                if (manual)
                {
                    session.App.WaitFor(AppResources.Wifi_Reconnect_1_Headline, 30);
                    session.App.Execute("tap " + AppResources.Wifi_Reconnect_1_Next);
                    session.App.WaitFor("join SSID PASSWORD", 30);
                    session.App.Execute($"join {session.Camera.Name} {CameraSession.Password}");
                    session.App.Execute("back");
                }
                WaitForConnectedDevicePage(session);

                Assert.Same(session.Camera, session.Server.JoinedCamera);
            }
        }

        /// <summary>
        /// A stored password the camera refuses ends the reconnect on its error page, unjoined.
        /// </summary>
        [Fact]
        public void WrongStoredPasswordEndsOnReconnectError()
        {
            using (var session = new CameraSession())
            {
                session.Pair();
                SetStoredPassword("00000000");
                // The start page reads the stored cameras when it appears again.
                TapCamera(session);
                WaitForConnectedDevicePage(session);
                session.App.Execute("back");
                WifiManager.Instance.Disconnect();

                TapCamera(session);
                session.App.WaitFor(AppResources.Ble_Reconnect_2_Headline_Error, 60);

                Assert.False(session.Camera.PasswordAccepted);
                Assert.Null(session.Server.JoinedCamera);
            }
        }

        /// <summary>
        /// Disconnect shows the hint only the first time (kept in the database), then leaves the
        /// camera's WiFi, and the device page shows the camera not connected.
        /// </summary>
        [Fact]
        public void DisconnectShowsHintOnceAndLeavesWifi()
        {
            using (var session = new CameraSession())
            {
                session.Pair();
                TapCamera(session);
                WaitForConnectedDevicePage(session);

                session.App.Execute("tap " + AppResources.SettingsMain_Disconnect_Camera);
                session.App.WaitFor(s => s.Contains(AppResources.DisconnectHintDialogTitle) && s.Contains(AppResources.DisconnectDialog_Title), 30);
                session.App.Execute("alert ok");
                session.App.Execute("tap " + AppResources.Yes);
                session.App.WaitFor(Disconnected, 30);

                Assert.Null(session.Server.JoinedCamera);
                using (var db = new DatabaseConnector())
                {
                    Assert.True(db.GetDevicesAsync().Result.Single().DisconnectHintShown);
                }

                Assert.True(WifiManager.Instance.Join(session.Camera.Name, CameraSession.Password));
                session.App.Execute("back");
                TapCamera(session);
                WaitForConnectedDevicePage(session);
                session.App.Execute("tap " + AppResources.SettingsMain_Disconnect_Camera);
                var screen = session.App.WaitFor(AppResources.DisconnectDialog_Title, 30);
                Assert.DoesNotContain(AppResources.DisconnectHintDialogTitle, screen);
            }
        }

        /// <summary>
        /// A camera with WiFi firmware 1.0.16.0 opens the important update page instead of its
        /// device page; the update uploads the shipped image and returns to the start page.
        /// </summary>
        [Fact]
        public void ImportantWifiUpdateUploadsShippedImage()
        {
            using (var session = new CameraSession())
            {
                session.Pair();
                session.Camera.WifiVersion = "1.0.16.0";

                TapCamera(session);
                session.App.WaitFor(AppResources.WifiFwImportantUpdate_Description, 30);
                session.App.Execute("tap " + AppResources.WifiFwImportantUpdate_Update);
                session.App.WaitFor(s => s.Contains("# " + AppResources.Main_Title) && s.Contains(session.Camera.Name + " (tap)"), 60);

                byte[] shipped;
                using (var stream = typeof(FirmwareUpdateHelper).Assembly.GetManifestResourceStream("WildlifeCamera.Resources.Firmware.Wifi_Firmware.bin"))
                using (var memory = new MemoryStream())
                {
                    stream.CopyTo(memory);
                    shipped = memory.ToArray();
                }
                Assert.Equal(shipped, session.Camera.WifiFirmwareImage);
            }
        }
    }
}
