using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using CameraStandIn;
using SkiaSharp;
using WildlifeCamera.Helper;
using WildlifeCamera.Resources.Localization;

namespace WildlifeCamera.Tests
{
    /// <summary>
    /// One camera stand-in on a free loopback port, whose media folder holds two photos
    /// (IMG0001.JPG, IMG0002.JPG) and one video (MOV0001.AVI), and the app started against it.
    /// </summary>
    public sealed class CameraSession : IDisposable
    {
        #region Fields

        public const string Password = "12345678";

        private readonly CameraServer _server = new CameraServer();

        #endregion

        #region Constructors

        public CameraSession(IDictionary<string, string> environment = null)
        {
            MediaDir = Directory.CreateTempSubdirectory("wildlifecamera-media").FullName;
            for (var i = 1; i <= 2; i++)
            {
                using (var bitmap = new SKBitmap(320, 240))
                using (var canvas = new SKCanvas(bitmap))
                {
                    canvas.Clear(i == 1 ? SKColors.ForestGreen : SKColors.SaddleBrown);
                    File.WriteAllBytes(Path.Combine(MediaDir, $"IMG000{i}.JPG"), bitmap.Encode(SKEncodedImageFormat.Jpeg, 80).ToArray());
                }
            }
            var ffmpeg = Process.Start("ffmpeg", $"-loglevel error -y -f lavfi -i testsrc=duration=1:size=160x120:rate=5 -c:v mjpeg \"{Path.Combine(MediaDir, "MOV0001.AVI")}\"");
            ffmpeg.WaitForExit();

            Camera = new VirtualCamera("WK-Garden", Convert.FromHexString("0A1B2C3D4E5F"), Password, MediaDir);
            _server.Start(0, new[] { Camera });

            var variables = new Dictionary<string, string>(environment ?? new Dictionary<string, string>()) { ["WILDLIFE_CAMERA_URL"] = _server.Url };
            Android.Bluetooth.BluetoothAdapter.DefaultAdapter.Enable();
            App = new AppHarness(variables);
            // RestHelper keeps one client for the process; a new one points it at this camera.
            new RestHelper();
        }

        #endregion

        #region Properties

        public AppHarness App { get; }

        public VirtualCamera Camera { get; }

        public CameraServer Server => _server;

        public string MediaDir { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Runs the add-camera wizard on the text screen up to the password step and sends it.
        /// </summary>
        public void StartPairing(string password)
        {
            var start = App.WaitFor(s => s.Contains(AppResources.Main_Add_First_Device) || s.Contains(AppResources.Main_Add));
            App.Execute(start.Contains(AppResources.Main_Add_First_Device) ? "tap ic_plus.png" : "tap " + AppResources.Main_Add);
            App.WaitFor(AppResources.Ble_Wizard_Step_0_Headline);
            App.Execute("tap " + AppResources.Ble_Wizard_Step_0_Next);
            App.WaitFor(AppResources.Ble_Wizard_Step_1_Headline);
            App.Execute("tap " + AppResources.Ble_Wizard_Step_1_Next);
            App.WaitFor(Camera.Name + " (tap)");
            App.Execute("tap " + Camera.Name);
            App.WaitFor("[ " + AppResources.Ble_Wizard_Step_2_Next + " ]\n");
            App.Execute("tap " + AppResources.Ble_Wizard_Step_2_Next);
            App.WaitFor(AppResources.Ble_Wizard_Step_3_Headline);
            App.Execute("type entry: " + password);
            App.Execute("tap " + AppResources.Ble_Wizard_Step_3_Next);
        }

        /// <summary>
        /// Adds the camera through the whole wizard, with the automatic WiFi path or the manual one
        /// (the user joins in Android's WiFi settings), and waits for the start page to list it
        /// under the given name (the camera's own by default).
        /// </summary>
        public void Pair(bool manualWifi = false, string listedName = null)
        {
            StartPairing(Password);
            App.WaitFor(AppResources.Ble_Wizard_Step_5_Headline_Ok, 30);
            App.Execute("tap " + AppResources.Ble_Wizard_Step_5_Next_Ok);
            App.WaitFor(AppResources.Wifi_Wizard_Step_1_Next, 30);
            App.Execute("tap " + AppResources.Wifi_Wizard_Step_1_Next);
            if (manualWifi)
            {
                App.WaitFor(screen => screen.Contains(AppResources.Wifi_Wizard_Step_2_Headline) && screen.Contains("[ " + AppResources.Wifi_Wizard_Step_2_Next + " ]\n"), 30);
                App.Execute("tap " + AppResources.Wifi_Wizard_Step_2_Next);
                App.WaitFor("join SSID PASSWORD", 30);
                App.Execute($"join {Camera.Name} {Password}");
                App.WaitFor("Connected to " + Camera.Name, 30);
                App.Execute("back");
            }

            // The automatic join (step 3) shows no headline of step 4, whose page equals the
            // Bluetooth success page.
            App.WaitFor(screen => screen.Contains(AppResources.Wifi_Wizard_Step_4_Headline_Ok) && screen.Contains("[ " + AppResources.Wifi_Wizard_Step_4_Next_Ok + " ]\n"), 30);
            App.Execute("tap " + AppResources.Wifi_Wizard_Step_4_Next_Ok);
            App.WaitFor((listedName ?? Camera.Name) + " (tap)", 30);
        }

        public void Dispose()
        {
            App.Dispose();
            _server.Stop();
            try
            {
                Directory.Delete(MediaDir, true);
            }
            catch (IOException)
            {
            }
        }

        #endregion
    }
}
