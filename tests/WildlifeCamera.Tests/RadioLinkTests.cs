/*
 * Checks the app's Bluetooth, WiFi and REST code against a CameraServer that serves two
 * VirtualCameras. Each test first runs OpenWifiAsync, which scans, connects, writes the camera's
 * password and the enable-WiFi value over BLE, then disconnects. The test then joins the camera's
 * network with Wifi and calls the camera API through RestHelper. xUnit builds a new instance of
 * the class for each test, so every test gets a fresh server, fresh media folders and fresh camera
 * settings, and Dispose stops that server.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using CameraStandIn;
using Plugin.BLE;
using Plugin.BLE.Abstractions.Contracts;
using WildlifeCamera.Droid.Helpers;
using WildlifeCamera.Helper;
using Xunit;

namespace WildlifeCamera.Tests
{
    /// <summary>
    /// The app's radio and HTTP link to the camera stand-in: BLE enable-WiFi write, WiFi join,
    /// then the camera API through RestHelper.
    /// </summary>
    public class RadioLinkTests : IDisposable
    {
        /// <summary>
        /// Shared by the constructor, the tests and Dispose of one test instance only.
        /// </summary>
        private readonly CameraServer _server = new CameraServer();
        private readonly VirtualCamera _camera;
        private readonly VirtualCamera _other;

        public RadioLinkTests()
        {
            // Each camera gets its own media folder under one new temporary directory.
            var media = Directory.CreateTempSubdirectory("radio").FullName;
            // Parse takes a comma-separated name, MAC, password and media path; the two cameras
            // write their MACs in different notations.
            _camera = VirtualCamera.Parse("Cam1,0A1B2C3D4E5F,12345678," + Path.Combine(media, "1"));
            // The second camera only supplies a MAC other than the first camera's for the negative
            // check in the first test.
            _other = VirtualCamera.Parse("Cam2,AA:BB:CC:DD:EE:FF,87654321," + Path.Combine(media, "2"));
            _server.Start(0, new[] { _camera, _other });
            // Publishes the server's address under WILDLIFE_CAMERA_URL; Dispose sets it back to
            // null.
            Environment.SetEnvironmentVariable("WILDLIFE_CAMERA_URL", _server.Url);
            // The adapter is enabled before OpenWifiAsync starts any scan.
            Android.Bluetooth.BluetoothAdapter.DefaultAdapter.Enable();
        }

        public void Dispose()
        {
            _server.Stop();
            Environment.SetEnvironmentVariable("WILDLIFE_CAMERA_URL", null);
        }

        /// <summary>
        /// Finds the camera by scanning, connects and runs the connect sequence over BLE.
        /// </summary>
        private async Task OpenWifiAsync(VirtualCamera camera)
        {
            var adapter = CrossBluetoothLE.Current.Adapter;
            // The scan timeout is in milliseconds, so the scan stays short.
            adapter.ScanTimeout = 200;
            await adapter.StartScanningForDevicesAsync();
            // Single fails the test when no device, or more than one device, carries the camera's
            // name.
            var device = adapter.DiscoveredDevices.Single(d => d.Name == camera.Name);
            await adapter.ConnectToDeviceAsync(device);
            var service = await device.GetServiceAsync(BleConstants.ServiceUuid);
            // The camera's password is written first; the result is read back next, and WiFi is
            // enabled last.
            Assert.True(await (await service.GetCharacteristicAsync(BleConstants.SetPasswordCharacteristicUuid)).WriteAsync(Encoding.ASCII.GetBytes(camera.Password)));
            // A single byte 1 is expected back after the correct password.
            Assert.Equal(new byte[] { 1 }, await (await service.GetCharacteristicAsync(BleConstants.PasswordResultCharacteristicUuid)).ReadAsync());
            Assert.True(await (await service.GetCharacteristicAsync(BleConstants.EnableWifiCharacteristicUuid)).WriteAsync(BleConstants.EnableWifiValue));
            await adapter.DisconnectDeviceAsync(device);
        }

        [Fact]
        public async Task JoinedCameraAnswersForItsMacAndKeepsPostedSettings()
        {
            var rest = new RestHelper { NeededMacAddress = _camera.MacText };
            Assert.False(await rest.IsConnectedAsync());

            await OpenWifiAsync(_camera);
            var wifi = new Wifi();
            Assert.True(await wifi.NativeConnectWifi(wifi.GetFormattedSSID(_camera.Name), wifi.GetFormattedPassword(_camera.Password), true));
            Assert.True(await rest.IsConnectedAsync());
            // With the MAC of the other camera, the same joined network must report not connected.
            rest.NeededMacAddress = rest.ConvertMacAddressFromByteToString(_other.Mac);
            Assert.False(await rest.IsConnectedAsync());

            // The settings calls still reach the joined camera, even though the MAC check above
            // failed.
            var settings = await rest.GetSettingsAsync();
            settings.Delay = 5;
            settings.Timing.Start1 = "06:30";
            settings.Name = "Garden";
            settings.DeepSleep.Advertising = 45;
            await rest.PostSettingsAsync(settings);
            var read = await rest.GetSettingsAsync();
            // PhotoSize is left untouched, so it must come back as it was read.
            Assert.Equal((5, "06:30", "Garden", settings.PhotoSize), (read.Delay, read.Timing.Start1, read.Name, read.PhotoSize));
            // DeepSleep.Advertising is stored in the camera's settings under timeout, advertising.
            Assert.Equal(45, (int)_camera.Settings["timeout"]["advertising"]);
        }

        [Fact]
        public async Task WrongWifiPasswordDoesNotJoin()
        {
            await OpenWifiAsync(_camera);
            var wifi = new Wifi();
            // The wrong password (00000000) differs from the camera's 12345678, so the join fails
            // and RestHelper still finds no camera.
            Assert.False(await wifi.NativeConnectWifi(wifi.GetFormattedSSID(_camera.Name), wifi.GetFormattedPassword("00000000"), true));
            Assert.False(await new RestHelper { NeededMacAddress = _camera.MacText }.IsConnectedAsync());
        }
    }
}
