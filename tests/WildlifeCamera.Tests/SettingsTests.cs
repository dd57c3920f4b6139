/*
 * Drives the app through an AppHarness inside a CameraSession, which supplies the paired camera,
 * its server, its media folder and the database. The app reads the commands "tap", "pick", "type",
 * "toggle", "time", "open" and "alert", and answers with a text screen whose control lines look
 * like "[n] kind: text". Each test opens a settings page with OpenSettings, changes it, saves with
 * SaveAndWaitForSettingsList, and then checks two places: the camera's own Settings and the row
 * read back through StoredSettings. LineOf turns screen text into the line number that the "pick",
 * "type" and "toggle" commands address.
 */
using System;
using System.IO;
using System.Linq;
using SkiaSharp;
using WildlifeCamera.Helper;
using WildlifeCamera.Models.Database;
using WildlifeCamera.Resources.Localization;
using Xunit;

namespace WildlifeCamera.Tests
{
    /// <summary>
    /// The settings of a stored, joined camera: the settings pages, device information, format,
    /// delete camera and the WiFi firmware update.
    /// </summary>
    public class SettingsTests
    {
        #region Helpers

        /// <summary>
        /// Pairs the camera, opens its device page once it has read the camera, then the settings
        /// list; opens the row (once it is enabled) and waits for the page with that title.
        /// </summary>
        private static AppHarness OpenSettings(CameraSession session, string row = null, string title = null)
        {
            // The camera is paired before the app is driven; the battery percentage on screen
            // shows that the device page has read the camera.
            session.Pair();
            var app = session.App;
            app.Execute("tap " + session.Camera.Name);
            app.WaitFor(session.Camera.Battery + " %", 30);
            app.Execute("tap " + AppResources.DevicePage_Settings);
            // The Firmware row, shown as tappable, marks the settings list as loaded.
            app.WaitFor(AppResources.SettingsMain_Firmware + " (tap)\n", 30);
            // Without a row, the helper stops at the settings list; the delete and firmware tests
            // use it this way.
            if (row != null)
            {
                app.Execute("tap " + row);
                // The header of a pushed page reads "# < " followed by its title.
                app.WaitFor("# < " + title + "\n", 30);
            }
            return app;
        }

        /// <summary>
        /// Taps Save and waits for the settings list.
        /// </summary>
        private static void SaveAndWaitForSettingsList(AppHarness app)
        {
            app.Execute("tap " + AppResources.Save);
            // The Delete Camera button appears once the app is back on the settings list.
            app.WaitFor("[ " + AppResources.SettingsMain_Delete_Camera + " ]", 30);
        }

        /// <summary>
        /// Number of the first screen line whose text starts with prefix.
        /// </summary>
        private static int LineOf(string screen, string prefix)
        {
            // The prefix may sit after any "] " on a line, not only at its start; First throws
            // when no line matches.
            var line = screen.Split('\n').First(l => l.Contains("] " + prefix));
            // The number lies between the leading "[" and the first "]"; for example, "[12]
            // picker: 30  <" gives Substring(1, 2), which is "12".
            return int.Parse(line.Substring(1, line.IndexOf(']') - 1));
        }

        /// <summary>
        /// The settings stored for the one camera.
        /// </summary>
        private static DbSettings StoredSettings()
        {
            // Result blocks until the read finishes; Single throws unless the database holds
            // exactly one device.
            using (var db = new DatabaseConnector())
            {
                return db.GetDevicesAsync().Result.Single().Settings;
            }
        }

        #endregion

        #region Settings pages

        [Fact]
        public void RecordingPageSavesTheMode()
        {
            using (var session = new CameraSession())
            {
                var app = OpenSettings(session, AppResources.SettingsMain_Recording, AppResources.SettingsRecording_Title);
                // The camera's delay of 30 s.
                app.WaitFor("] picker: 30  <", 30);

                // Switching to video sets the camera's mode to 1 and leaves its delay at 30.
                app.Execute("tap " + AppResources.SettingsRecording_Mode_Video);
                SaveAndWaitForSettingsList(app);

                Assert.Equal(1, (int)session.Camera.Settings["mode"]);
                Assert.Equal(30, (int)session.Camera.Settings["delay"]);
                Assert.Equal(DbRecordingMode.Video, StoredSettings().Recording.Mode);
            }
        }

        [Fact]
        public void PhotoPageSavesTheSize()
        {
            using (var session = new CameraSession())
            {
                var app = OpenSettings(session, AppResources.SettingsMain_Photo, AppResources.SettingsPhoto_Title);
                // The photo picker first shows the camera's 8MP size.
                app.WaitFor("] picker: " + AppResources.SettingsPhoto_Size_8MP + "  <", 30);

                // The enum value of DbPhotoSize._12MP serves as the picker index; the camera then
                // stores the size as the text "12".
                app.Execute("pick picker: " + AppResources.SettingsPhoto_Size_8MP + " " + (int)DbPhotoSize._12MP);
                SaveAndWaitForSettingsList(app);

                Assert.Equal("12", (string)session.Camera.Settings["photosize"]);
                Assert.Equal(DbPhotoSize._12MP, StoredSettings().Photo.Size);
            }
        }

        [Fact]
        public void VideoPageSavesTheLength()
        {
            using (var session = new CameraSession())
            {
                var app = OpenSettings(session, AppResources.SettingsMain_Video, AppResources.SettingsVideo_Title);
                // Substring(2) drops the leading "] " because LineOf adds it back, so the line is
                // found by its "picker: 10 ..." text.
                var tenSeconds = "] picker: 10 " + AppResources.SettingsVideo_Length_Seconds + "  <";
                var screen = app.WaitFor(tenSeconds, 30);

                // 5, 10, 15, 20, 30, ... seconds: index 4 is 30 seconds.
                app.Execute("pick " + LineOf(screen, tenSeconds.Substring(2)) + " 4");
                SaveAndWaitForSettingsList(app);

                Assert.Equal(30, (int)session.Camera.Settings["videolength"]);
                Assert.Equal(30, StoredSettings().Video.Length);
            }
        }

        [Fact]
        public void TimePageSavesATimeWindow()
        {
            using (var session = new CameraSession())
            {
                // The time window is set on the camera before the page opens, so the page loads
                // these values.
                session.Camera.Settings["timing"]["enabled"] = 1;
                session.Camera.Settings["timing"]["start1"] = "06:30";
                session.Camera.Settings["timing"]["stop1"] = "20:15";
                var app = OpenSettings(session, AppResources.SettingsMain_Time, AppResources.SettingsTime_Title);
                var screen = app.WaitFor("] time: 20:15\n", 30);
                Assert.Contains("] time: 06:30\n", screen);
                // Only the text after the Enabled title is searched, so the switch found is that
                // setting's switch.
                Assert.Contains("] switch: on\n", screen.Substring(screen.IndexOf(AppResources.SettingsTime_Enabled_Title)));

                // Changes the time field that shows 06:30 to 07:45; the stop time stays at 20:15.
                app.Execute("time time: 06:30 07:45");
                SaveAndWaitForSettingsList(app);

                Assert.Equal("07:45", (string)session.Camera.Settings["timing"]["start1"]);
                Assert.Equal("20:15", (string)session.Camera.Settings["timing"]["stop1"]);
                Assert.Equal(new TimeSpan(7, 45, 0), StoredSettings().Time.Start1);
            }
        }

        [Fact]
        public void SystemPageSavesBeepSoundAndLanguage()
        {
            using (var session = new CameraSession())
            {
                // The camera starts with the beep off and the language set to German, so that both
                // changes can be seen.
                session.Camera.Settings["beepsound"] = 0;
                session.Camera.Settings["language"] = "de";
                var app = OpenSettings(session, AppResources.SettingsMain_System, AppResources.SettingsSystem_Title);
                var screen = app.WaitFor("] picker: " + AppResources.SettingsSystem_Language_DE + "  <", 30);
                // The beep switch is the line after its title; for example, a title on [7] puts
                // the switch on [8].
                var beep = LineOf(screen, AppResources.SettingsSystem_BeepSound_Title) + 1;
                Assert.Contains("[" + beep + "] switch: off\n", screen);

                app.Execute("toggle " + beep);
                app.Execute("pick picker: " + AppResources.SettingsSystem_Language_DE + " " + (int)DbLanguage.FR);
                SaveAndWaitForSettingsList(app);

                Assert.Equal(1, (int)session.Camera.Settings["beepsound"]);
                Assert.Equal("fr", (string)session.Camera.Settings["language"]);
                var system = StoredSettings().System;
                Assert.True(system.BeepSound);
                Assert.Equal(DbLanguage.FR, system.Language);
            }
        }

        /// <summary>
        /// A save after the phone dropped off the camera's network shows the error and keeps the
        /// page, the camera and the database as they were.
        /// </summary>
        [Fact]
        public void SaveWithoutTheCameraShowsTheErrorAndChangesNothing()
        {
            using (var session = new CameraSession())
            {
                var app = OpenSettings(session, AppResources.SettingsMain_Recording, AppResources.SettingsRecording_Title);
                app.WaitFor("] picker: 30  <", 30);
                // With no joined camera, the server behaves as if the phone had left the camera's
                // network.
                session.Server.JoinedCamera = null;

                app.Execute("tap " + AppResources.SettingsRecording_Mode_Video);
                app.Execute("tap " + AppResources.Save);
                var screen = app.WaitFor("--- alert: " + AppResources.Error_Title + " ---", 30);
                // The resource text is trimmed before the search, so surrounding whitespace does
                // not stop the match.
                Assert.Contains(AppResources.Errors_Rest.Trim(), screen);
                app.Execute("alert ok");

                // The page stays open, the camera's mode stays 0, and the database still holds
                // Photo.
                Assert.Contains("# < " + AppResources.SettingsRecording_Title + "\n", app.Screen);
                Assert.Equal(0, (int)session.Camera.Settings["mode"]);
                Assert.Equal(DbRecordingMode.Photo, StoredSettings().Recording.Mode);
            }
        }

        #endregion

        #region Device information, format, delete, firmware

        /// <summary>
        /// New name, notes and a picture chosen in the picker are stored (the picture scaled to
        /// 300 px, or kept when it is 300 px wide already); the new name goes to the camera too, and
        /// the app returns to the start page.
        /// </summary>
        [Theory]
        [InlineData(1200, 900, 225)]
        [InlineData(300, 200, 200)]
        public void DeviceInformationSavesNameNotesAndResizedImage(int width, int height, int storedHeight)
        {
            // The stored width is 300, so a 1200 by 900 picture becomes 300 by 225 (900 × 300 /
            // 1200), while a 300 by 200 picture keeps its height of 200.
            using (var session = new CameraSession())
            {
                var app = OpenSettings(session, AppResources.SettingsMain_DeviceInformations, AppResources.SettingsDeviceInfos_Title);
                // The entries are enabled only once the page has seen the camera connected.
                var name = "\"" + session.Camera.Name + "\"";
                // The name entry counts only once it no longer carries the "(disabled)" mark.
                var screen = app.WaitFor(s => s.Contains(name) && !s.Contains(name + " (disabled)"), 30);
                var picture = Path.Combine(app.Home, "deer.jpg");
                // A blank bitmap of the test size is encoded as a JPEG at quality 80 and placed in
                // the app's home folder.
                using (var bitmap = new SKBitmap(width, height))
                {
                    File.WriteAllBytes(picture, bitmap.Encode(SKEncodedImageFormat.Jpeg, 80).ToArray());
                }

                app.Execute("type " + LineOf(screen, "entry") + " Garden2");
                // The screen is read again after the first edit, so that the line number for the
                // editor is current.
                app.Execute("type " + LineOf(app.Screen, "editor") + " Oak by the pond");
                app.Execute("tap image DatabaseDeviceInfoImageSource");
                app.WaitFor("=== " + AppResources.SettingsDeviceInfos_Image_Picker_Title + " ===", 30);
                app.Execute("open " + picture);
                // The image control switching to a StreamImageSource shows that the chosen picture
                // has been loaded.
                app.WaitFor("( image StreamImageSource )", 30);
                app.Execute("tap " + AppResources.Save);
                // The new name listed on the start page shows that the save has finished.
                app.WaitFor("Garden2 (tap)", 30);

                var infos = StoredSettings().DeviceInfos;
                Assert.Equal(("Garden2", "Oak by the pond"), (infos.Name, infos.Notes));
                // The stored image is Base64 text of an encoded picture, so it is decoded to check
                // its size.
                using (var image = SKBitmap.Decode(Convert.FromBase64String(infos.Image)))
                {
                    Assert.Equal((300, storedHeight), (image.Width, image.Height));
                }
                Assert.Equal("Garden2", (string)session.Camera.Settings["name"]);
            }
        }

        [Fact]
        public void FormatEmptiesTheCameraAfterConfirmation()
        {
            using (var session = new CameraSession())
            {
                var app = OpenSettings(session, AppResources.SettingsMain_System, AppResources.SettingsSystem_Title);
                app.WaitFor(AppResources.SettingsSystem_Format_AvailableFrom, 30);

                app.Execute("tap " + AppResources.SettingsSystem_Format_DeleteAllData);
                app.WaitFor("--- alert: " + AppResources.SettingsSystem_Format_DeviceDialog_Titel + " ---", 30);
                // Before confirmation, the camera's media folder still holds its three files.
                Assert.Equal(3, Directory.GetFiles(session.MediaDir).Length);
                app.Execute("alert yes");

                // The predicate ignores the screen and waits until the media folder is empty.
                app.WaitFor(_ => Directory.GetFiles(session.MediaDir).Length == 0, 30);
            }
        }

        [Fact]
        public void DeleteCameraRemovesItAfterConfirmation()
        {
            using (var session = new CameraSession())
            {
                var app = OpenSettings(session);

                app.Execute("tap " + AppResources.SettingsMain_Delete_Camera);
                app.WaitFor("--- alert: " + AppResources.SettingsMain_Delete_DeviceDialog_Titel + " ---", 30);
                app.Execute("alert yes");

                var screen = app.WaitFor(AppResources.Main_Add_First_Device, 30);
                Assert.DoesNotContain(session.Camera.Name, screen);
                using (var db = new DatabaseContext())
                {
                    // All nine tables must be empty, so deleting the camera also removes every
                    // settings row that belongs to it.
                    Assert.Equal(new[] { 0, 0, 0, 0, 0, 0, 0, 0, 0 }, new[]
                    {
                        db.DbDevice.Count(), db.DbSettings.Count(), db.DbDeviceInfos.Count(), db.DbRecording.Count(), db.DbPhoto.Count(),
                        db.DbVideo.Count(), db.DbTime.Count(), db.DbSystem.Count(), db.DbStorage.Count()
                    });
                }
            }
        }

        /// <summary>
        /// The firmware page shows the camera's and the shipped versions; its update uploads the
        /// shipped WiFi image and returns to the start page.
        /// </summary>
        [Fact]
        public void FirmwareUpdateUploadsTheShippedWifiImage()
        {
            using (var session = new CameraSession())
            {
                var app = OpenSettings(session);
                // The version is changed after the list opens but before the firmware page opens,
                // so that page must read it fresh.
                session.Camera.WifiVersion = "1.0.15.0";
                app.Execute("tap " + AppResources.SettingsMain_Firmware);
                var screen = app.WaitFor("[ " + AppResources.SettingsFirmware_Update + " ]", 30);
                Assert.Contains("] 1.0.15.0\n", screen);
                Assert.Contains("] " + FirmwareUpdateHelper.Instance.GetShippedWifiVersion().Trim() + "\n", screen);
                Assert.Contains("] " + session.Camera.CameraVersion + "\n", screen);

                app.Execute("tap " + AppResources.SettingsFirmware_Update);
                // The upload gets a longer wait before the start page shows.
                app.WaitFor("# " + AppResources.Main_Title + "\n", 60);

                // The image the camera received must match, byte for byte, the WiFi firmware
                // embedded in the app assembly.
                using (var shipped = typeof(App).Assembly.GetManifestResourceStream("WildlifeCamera.Resources.Firmware.Wifi_Firmware.bin"))
                using (var bytes = new MemoryStream())
                {
                    shipped.CopyTo(bytes);
                    Assert.Equal(bytes.ToArray(), session.Camera.WifiFirmwareImage);
                }
            }
        }

        #endregion
    }
}
