// Stand-in for Plugin.BLE's CrossBluetoothLE and its Android adapter: reaches the cameras through the camera stand-in's radio paths (WILDLIFE_CAMERA_URL).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading;
using System.Threading.Tasks;
using Android.Bluetooth;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;
using Plugin.BLE.Abstractions.Exceptions;

namespace Plugin.BLE
{
    public static class CrossBluetoothLE
    {
        private static readonly Lazy<IBluetoothLE> _current = new Lazy<IBluetoothLE>(() => new BluetoothLE());

        public static IBluetoothLE Current => _current.Value;
    }

    /// <summary>
    /// The phone's BLE side; its on/off state is the Android BluetoothAdapter's.
    /// </summary>
    internal class BluetoothLE : IBluetoothLE
    {
        private readonly Adapter _adapter = new Adapter();

        public BluetoothLE()
        {
            BluetoothAdapter.StateChanged += (s, e) =>
            {
                var newState = State;
                if (newState == BluetoothState.Off)
                {
                    _adapter.DisconnectAll();
                }
                StateChanged?.Invoke(this, new BluetoothStateChangedArgs(newState));
            };
        }

        public event EventHandler<BluetoothStateChangedArgs> StateChanged;

        public BluetoothState State => BluetoothAdapter.DefaultAdapter.IsEnabled ? BluetoothState.On : BluetoothState.Off;
        public IAdapter Adapter => _adapter;
    }

    /// <summary>
    /// HTTP link to the camera stand-in's radio paths; no WILDLIFE_CAMERA_URL means no camera in range.
    /// </summary>
    internal static class Radio
    {
        private static readonly HttpClient _http = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

        public static bool IsOn => BluetoothAdapter.DefaultAdapter.IsEnabled;

        public static async Task<HttpResponseMessage> SendAsync(HttpMethod method, string path, byte[] body = null, CancellationToken cancellationToken = default)
        {
            var url = Environment.GetEnvironmentVariable("WILDLIFE_CAMERA_URL");
            // No WILDLIFE_CAMERA_URL, Bluetooth off, or a failed request all give a 404 here, so
            // scans find nothing and connects report the device as not in range.
            if (string.IsNullOrEmpty(url) || !IsOn)
            {
                return new HttpResponseMessage(HttpStatusCode.NotFound);
            }
            var request = new HttpRequestMessage(method, url.TrimEnd('/') + "/_radio/ble" + path);
            if (body != null)
            {
                request.Content = new ByteArrayContent(body);
            }
            try
            {
                return await _http.SendAsync(request, cancellationToken);
            }
            catch (HttpRequestException)
            {
                return new HttpResponseMessage(HttpStatusCode.NotFound);
            }
        }

        public static async Task<List<Advertisement>> GetAsync(string path, CancellationToken cancellationToken = default)
        {
            var response = await SendAsync(HttpMethod.Get, path, null, cancellationToken);
            return response.IsSuccessStatusCode ? await response.Content.ReadFromJsonAsync<List<Advertisement>>(cancellationToken) : new List<Advertisement>();
        }
    }

    /// <summary>
    /// One camera's advertisement and GATT layout as the stand-in sends them.
    /// </summary>
    internal class Advertisement
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public byte[] ManufacturerData { get; set; }
        public List<GattService> Services { get; set; }
    }

    internal class GattService
    {
        public Guid Id { get; set; }
        public List<GattCharacteristic> Characteristics { get; set; }
    }

    internal class GattCharacteristic
    {
        public Guid Id { get; set; }
        public bool CanRead { get; set; }
        public bool CanWrite { get; set; }
    }

    internal class Adapter : IAdapter
    {
        private readonly Dictionary<Guid, Device> _known = new Dictionary<Guid, Device>();
        private readonly List<IDevice> _discovered = new List<IDevice>();
        private readonly List<IDevice> _connected = new List<IDevice>();
        private CancellationTokenSource _scanCancellation;

        public event EventHandler<DeviceEventArgs> DeviceDiscovered;
        public event EventHandler<DeviceEventArgs> DeviceConnected;
        public event EventHandler<DeviceEventArgs> DeviceDisconnected;

        public bool IsScanning { get; private set; }
        public int ScanTimeout { get; set; } = 10000;
        public IReadOnlyList<IDevice> DiscoveredDevices => _discovered.ToList();

        /// <summary>
        /// Reports each camera in range once, then runs until ScanTimeout elapses or scanning is stopped.
        /// </summary>
        public async Task StartScanningForDevicesAsync(Guid[] serviceUuids = null)
        {
            if (IsScanning)
            {
                return;
            }
            IsScanning = true;
            _discovered.Clear();
            _scanCancellation = new CancellationTokenSource();
            var token = _scanCancellation.Token;
            try
            {
                // Unlike a radio scan, which reports advertisements as they arrive, this stub
                // reads the whole /scan list once at the start. The rest of the scan is only a
                // wait, so a camera that appears during that wait is not found until the next
                // scan.
                foreach (var advertisement in await Radio.GetAsync("/scan", token))
                {
                    var device = Known(advertisement);
                    if (serviceUuids == null || serviceUuids.Length == 0 || advertisement.Services.Any(s => serviceUuids.Contains(s.Id)))
                    {
                        _discovered.Add(device);
                        DeviceDiscovered?.Invoke(this, new DeviceEventArgs { Device = device });
                    }
                }
                await Task.Delay(ScanTimeout, token);
            }
            catch (OperationCanceledException)
            {
            }
            finally
            {
                IsScanning = false;
            }
        }

        public Task StopScanningForDevicesAsync()
        {
            _scanCancellation?.Cancel();
            return Task.CompletedTask;
        }

        public async Task ConnectToDeviceAsync(IDevice device, ConnectParameters connectParameters = default, CancellationToken cancellationToken = default)
        {
            // Connecting only checks that the camera answers a GET. No link is held open, and
            // Connected is just a flag on the Device, which later reads and writes check.
            if ((await Radio.GetAsync("/" + device.Id, cancellationToken)).Count == 0)
            {
                throw new DeviceConnectionException(device.Id, device.Name, "Device not in range");
            }
            ((Device)device).State = DeviceState.Connected;
            if (!_connected.Contains(device))
            {
                _connected.Add(device);
            }
            DeviceConnected?.Invoke(this, new DeviceEventArgs { Device = device });
        }

        public async Task<IDevice> ConnectToKnownDeviceAsync(Guid deviceGuid, ConnectParameters connectParameters = default, CancellationToken cancellationToken = default)
        {
            var advertisement = (await Radio.GetAsync("/" + deviceGuid, cancellationToken)).FirstOrDefault();
            if (advertisement == null)
            {
                throw new DeviceConnectionException(deviceGuid, null, "Device not in range");
            }
            var device = Known(advertisement);
            await ConnectToDeviceAsync(device, connectParameters, cancellationToken);
            return device;
        }

        public Task DisconnectDeviceAsync(IDevice device)
        {
            if (_connected.Remove(device))
            {
                ((Device)device).State = DeviceState.Disconnected;
                DeviceDisconnected?.Invoke(this, new DeviceEventArgs { Device = device });
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Bluetooth switched off: every connection ends.
        /// </summary>
        public void DisconnectAll()
        {
            foreach (var device in _connected.ToList())
            {
                DisconnectDeviceAsync(device);
            }
        }

        private Device Known(Advertisement advertisement)
        {
            if (!_known.TryGetValue(advertisement.Id, out var device))
            {
                _known[advertisement.Id] = device = new Device(advertisement.Id);
            }
            device.Update(advertisement);
            return device;
        }
    }

    internal class Device : IDevice
    {
        private List<GattService> _services = new List<GattService>();

        public Device(Guid id)
        {
            Id = id;
        }

        public Guid Id { get; }
        public string Name { get; private set; }
        public DeviceState State { get; set; }
        public IList<AdvertisementRecord> AdvertisementRecords { get; private set; } = new List<AdvertisementRecord>();

        public void Update(Advertisement advertisement)
        {
            Name = advertisement.Name;
            AdvertisementRecords = new List<AdvertisementRecord> { new AdvertisementRecord(AdvertisementRecordType.ManufacturerSpecificData, advertisement.ManufacturerData) };
            _services = advertisement.Services;
        }

        /// <summary>
        /// Null when the device is not connected or has no such service.
        /// </summary>
        public Task<IService> GetServiceAsync(Guid id, CancellationToken cancellationToken = default)
        {
            var service = State == DeviceState.Connected ? _services.FirstOrDefault(s => s.Id == id) : null;
            return Task.FromResult<IService>(service == null ? null : new Service(this, service));
        }
    }

    internal class Service : IService
    {
        private readonly GattService _service;

        public Service(Device device, GattService service)
        {
            Device = device;
            _service = service;
        }

        public Guid Id => _service.Id;
        public IDevice Device { get; }

        public Task<ICharacteristic> GetCharacteristicAsync(Guid id)
        {
            var characteristic = _service.Characteristics.FirstOrDefault(c => c.Id == id);
            return Task.FromResult<ICharacteristic>(characteristic == null ? null : new Characteristic(this, characteristic));
        }
    }

    internal class Characteristic : ICharacteristic
    {
        private readonly Service _service;
        private readonly GattCharacteristic _characteristic;

        public Characteristic(Service service, GattCharacteristic characteristic)
        {
            _service = service;
            _characteristic = characteristic;
        }

        public Guid Id => _characteristic.Id;

        private string Path => "/" + _service.Device.Id + "/" + _service.Id + "/" + Id;
        private bool IsConnected => _service.Device.State == DeviceState.Connected;

        public async Task<byte[]> ReadAsync(CancellationToken cancellationToken = default)
        {
            // Plugin.BLE throws InvalidOperationException for a characteristic that cannot be
            // read. This stub throws CharacteristicReadException instead, the same exception it
            // uses for a disconnected device or a failed request.
            var response = _characteristic.CanRead && IsConnected ? await Radio.SendAsync(HttpMethod.Get, Path, null, cancellationToken) : null;
            if (response == null || !response.IsSuccessStatusCode)
            {
                throw new CharacteristicReadException("Reading characteristic " + Id + " failed");
            }
            return await response.Content.ReadAsByteArrayAsync(cancellationToken);
        }

        public async Task<bool> WriteAsync(byte[] data, CancellationToken cancellationToken = default)
        {
            // Plugin.BLE throws InvalidOperationException for a characteristic that cannot be
            // written. This stub returns false instead, as it also does for a disconnected device
            // or a non-success response.
            var response = _characteristic.CanWrite && IsConnected ? await Radio.SendAsync(HttpMethod.Post, Path, data, cancellationToken) : null;
            return response != null && response.IsSuccessStatusCode;
        }
    }
}
