// Stand-in for one wildlife camera: its settings, clock, firmware, battery, media folder and radio (BLE, WiFi access point) state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using SkiaSharp;

namespace CameraStandIn
{
    /// <summary>
    /// One camera. State changes go through the CameraServer's lock while it runs.
    /// </summary>
    public class VirtualCamera
    {
        #region GATT layout (the app's BleConstants)

        public static readonly Guid ServiceUuid = new Guid("5c3a0001-8e1f-4b6d-9a27-3f0e6d1c2b40");
        public static readonly Guid SetPasswordCharacteristicUuid = new Guid("5c3a0002-8e1f-4b6d-9a27-3f0e6d1c2b40");
        public static readonly Guid PasswordResultCharacteristicUuid = new Guid("5c3a0003-8e1f-4b6d-9a27-3f0e6d1c2b40");
        public static readonly Guid EnableWifiCharacteristicUuid = new Guid("5c3a0004-8e1f-4b6d-9a27-3f0e6d1c2b40");

        #endregion

        private readonly List<MediaFile> _files = new List<MediaFile>();
        private int _nextFileId = 1;
        private long _clockOffsetSeconds;

        public VirtualCamera(string name, byte[] mac, string password, string mediaDir)
        {
            Name = name;
            Mac = mac;
            Password = password;
            MediaDir = Path.GetFullPath(mediaDir);
            Directory.CreateDirectory(MediaDir);
            Settings = JsonNode.Parse("{\"mode\":0,\"photosize\":\"8\",\"videosize\":\"1280x720@30\",\"photocount\":1,\"videolength\":10,\"delay\":30,"
                + "\"intervalenabled\":0,\"intervallength\":60,\"beepsound\":1,\"recordsound\":1,\"autooff\":3,\"lightingtime\":1,\"irlight\":0,"
                + "\"timing\":{\"enabled\":0,\"start1\":\"00:00\",\"stop1\":\"00:00\",\"start2\":\"00:00\",\"stop2\":\"00:00\"},"
                + "\"timeout\":{\"advertising\":30,\"sleepnormalfast\":5,\"sleepnormalslow\":60,\"sleepnormalthreshold\":10},"
                + "\"timeformat\":1,\"timestamp\":1,\"tvoutput\":0,\"language\":\"en\"}").AsObject();
            Settings["name"] = name;
            RefreshFiles();
        }

        /// <summary>
        /// Reads "NAME,MAC,PASSWORD,MEDIA_DIR[,WIFI_VERSION]"; the MAC as 12 hex digits or in colon
        /// form, the WiFi firmware version (default as shipped) as in Version_Wifi.txt.
        /// </summary>
        public static VirtualCamera Parse(string spec)
        {
            var parts = spec.Split(',', 5);
            if (parts.Length < 4)
            {
                throw new FormatException("Expected NAME,MAC,PASSWORD,MEDIA_DIR[,WIFI_VERSION]: " + spec);
            }
            var camera = new VirtualCamera(parts[0], Convert.FromHexString(parts[1].Replace(":", "")), parts[2], parts[3]);
            if (parts.Length == 5)
            {
                camera.WifiVersion = Version.Parse(parts[4]).ToString();
            }
            return camera;
        }

        #region State

        /// <summary>
        /// BLE name and SSID; follows a non-blank "name" in posted settings.
        /// </summary>
        public string Name { get; set; }
        public byte[] Mac { get; }
        public string Password { get; }
        public string MediaDir { get; }

        /// <summary>
        /// The MAC as the app writes it: two uppercase hex digits per byte, no separators.
        /// </summary>
        public string MacText => Convert.ToHexString(Mac);

        /// <summary>
        /// The BLE device id, built from the MAC.
        /// </summary>
        public Guid Id => new Guid("00000000-0000-0000-0000-" + MacText);

        /// <summary>
        /// Manufacturer data: company id 0xFFFF, then the MAC (bytes 2..7).
        /// </summary>
        public byte[] ManufacturerData => new byte[] { 0xFF, 0xFF }.Concat(Mac).ToArray();

        /// <summary>
        /// The settings document as the API sends it; a posted document replaces it.
        /// </summary>
        public JsonObject Settings { get; set; }

        /// <summary>
        /// The camera's clock in seconds since 1970.
        /// </summary>
        public long Time
        {
            get => DateTimeOffset.UtcNow.ToUnixTimeSeconds() + _clockOffsetSeconds;
            set => _clockOffsetSeconds = value - DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        public int Battery { get; set; } = 87;
        /// <summary>
        /// Card size in MB; storage figures are all in MB.
        /// </summary>
        public int CapacityMb { get; set; } = 30436;
        public string WifiVersion { get; set; } = "1.0.17.0";
        public string CameraVersion { get; set; } = "1.1.0.0";
        /// <summary>
        /// The last uploaded WiFi firmware image.
        /// </summary>
        public byte[] WifiFirmwareImage { get; private set; }
        public bool Busy { get; set; }
        /// <summary>
        /// The last password written over BLE was right.
        /// </summary>
        public bool PasswordAccepted { get; set; }
        /// <summary>
        /// The camera's WiFi network (SSID = Name, WPA password = Password) is up.
        /// </summary>
        public bool WifiOpen { get; set; }

        /// <summary>
        /// The media folder's photos (.JPG) and videos (.AVI), by id.
        /// </summary>
        public IReadOnlyList<MediaFile> Files
        {
            get
            {
                RefreshFiles();
                return _files.ToList();
            }
        }

        #endregion

        #region Behaviour

        /// <summary>
        /// Files gone from the folder are dropped, new ones get the next ids.
        /// </summary>
        public void RefreshFiles()
        {
            _files.RemoveAll(f => !File.Exists(f.Path));
            foreach (var path in Directory.GetFiles(MediaDir).OrderBy(p => p, StringComparer.Ordinal))
            {
                var extension = Path.GetExtension(path).ToUpperInvariant();
                if ((extension == ".JPG" || extension == ".AVI") && !_files.Any(f => f.Path == path))
                {
                    _files.Add(new MediaFile(_nextFileId++, path, extension == ".JPG" ? 0 : 1));
                }
            }
        }

        public void DeleteFiles(IEnumerable<int> ids)
        {
            foreach (var file in Files.Where(f => ids.Contains(f.Id)))
            {
                File.Delete(file.Path);
            }
            RefreshFiles();
        }

        public JsonObject Storage()
        {
            var files = Files;
            int megabytes(int type) => (int)Math.Ceiling(files.Where(f => f.Type == type).Sum(f => f.Size) / 1048576.0);
            return new JsonObject
            {
                ["capacity"] = CapacityMb,
                ["available"] = Math.Max(0, CapacityMb - megabytes(0) - megabytes(1)),
                ["countphotos"] = files.Count(f => f.Type == 0),
                ["countvideos"] = files.Count(f => f.Type == 1),
                ["sizephotos"] = megabytes(0),
                ["sizevideos"] = megabytes(1),
                ["cardid"] = "SD" + MacText
            };
        }

        /// <summary>
        /// Stores the image; an image reading "WIFI-FIRMWARE &lt;version&gt;" sets the WiFi version.
        /// </summary>
        public void StoreWifiFirmware(byte[] image)
        {
            WifiFirmwareImage = image;
            var text = Encoding.ASCII.GetString(image).Trim();
            if (text.StartsWith("WIFI-FIRMWARE ") && Version.TryParse(text.Substring(14), out var version))
            {
                WifiVersion = version.ToString();
            }
        }

        /// <summary>
        /// Handles a BLE characteristic write; false = refused.
        /// </summary>
        public bool WriteCharacteristic(Guid characteristic, byte[] data)
        {
            if (characteristic == SetPasswordCharacteristicUuid)
            {
                PasswordAccepted = Encoding.ASCII.GetString(data) == Password;
                return true;
            }
            if (characteristic == EnableWifiCharacteristicUuid && PasswordAccepted && data.SequenceEqual(new byte[] { 0x01 }))
            {
                WifiOpen = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Handles a BLE characteristic read; null = not readable.
        /// </summary>
        public byte[] ReadCharacteristic(Guid characteristic)
        {
            return characteristic == PasswordResultCharacteristicUuid ? new byte[] { (byte)(PasswordAccepted ? 1 : 0) } : null;
        }

        /// <summary>
        /// Advertisement and GATT layout as the Plugin.BLE stand-in reads them.
        /// </summary>
        public JsonObject Advertisement()
        {
            JsonObject characteristic(Guid id, bool canRead, bool canWrite) => new JsonObject { ["id"] = id, ["canRead"] = canRead, ["canWrite"] = canWrite };
            return new JsonObject
            {
                ["id"] = Id,
                ["name"] = Name,
                ["manufacturerData"] = Convert.ToBase64String(ManufacturerData),
                ["services"] = new JsonArray(new JsonObject
                {
                    ["id"] = ServiceUuid,
                    ["characteristics"] = new JsonArray(
                        characteristic(SetPasswordCharacteristicUuid, false, true),
                        characteristic(PasswordResultCharacteristicUuid, true, false),
                        characteristic(EnableWifiCharacteristicUuid, false, true))
                })
            };
        }

        #endregion
    }

    /// <summary>
    /// One photo (Type 0) or video (Type 1) of the media folder.
    /// </summary>
    public class MediaFile
    {
        public MediaFile(int id, string path, int type)
        {
            Id = id;
            Path = path;
            Type = type;
            var info = new FileInfo(path);
            Size = info.Length;
            TimeStamp = new DateTimeOffset(info.LastWriteTimeUtc).ToUnixTimeSeconds();
        }

        public int Id { get; }
        public string Path { get; }
        public int Type { get; }
        public string Name => System.IO.Path.GetFileName(Path);
        public long Size { get; }
        public long TimeStamp { get; }

        /// <summary>
        /// A photo: a copy downscaled to 160 pixels wide (the file itself if it is no wider or does
        /// not decode).
        /// A video: a small generated PNG.
        /// </summary>
        public byte[] Thumbnail()
        {
            if (Type == 0)
            {
                var bytes = File.ReadAllBytes(Path);
                using (var bitmap = SKBitmap.Decode(bytes))
                {
                    if (bitmap == null || bitmap.Width <= 160)
                    {
                        return bytes;
                    }
                    using (var scaled = bitmap.Resize(new SKImageInfo(160, Math.Max(1, bitmap.Height * 160 / bitmap.Width)), SKFilterQuality.Medium))
                    {
                        return scaled.Encode(SKEncodedImageFormat.Jpeg, 80).ToArray();
                    }
                }
            }
            using (var bitmap = new SKBitmap(160, 120))
            using (var canvas = new SKCanvas(bitmap))
            using (var paint = new SKPaint { Color = SKColors.White, IsAntialias = true })
            using (var path = new SKPath())
            {
                canvas.Clear(new SKColor(40, 60, 40));
                path.MoveTo(65, 40);
                path.LineTo(65, 80);
                path.LineTo(100, 60);
                path.Close();
                canvas.DrawPath(path, paint);
                return bitmap.Encode(SKEncodedImageFormat.Png, 100).ToArray();
            }
        }
    }
}
