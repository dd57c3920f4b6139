/*
 * Wraps a Refit-generated IRestService client for the camera's HTTP API behind a lazily created
 * singleton. Every wrapper forwards the current NeededMacAddress as the last argument, and several
 * reject null, empty or non-positive arguments before any request is sent. Exceptions from the
 * client pass straight through to callers. The exception is IsConnectedAsync, which turns a slow,
 * failed or mismatching ping into false. LogError and ConvertMacAddressFromByteToString are local
 * helpers that send no request.
 */
using Refit;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using WildlifeCamera.Interfaces.Rest;
using WildlifeCamera.Models.Rest;
using System.Net.Http;
using System.IO;
using System.Diagnostics;
using System.Linq;

namespace WildlifeCamera.Helper
{
    public class RestHelper
    {
        /// <summary>
        /// Longest time IsConnectedAsync waits for a ping reply before treating the camera as
        /// unreachable.
        /// </summary>
        public const int PingTimeoutInMs = 1500;

        /// <summary>
        /// Fixed address on the camera's own WiFi network, so every request goes to whichever
        /// camera the phone is joined to. The environment variable WILDLIFE_CAMERA_URL replaces it.
        /// </summary>
        public const string BaseUrl = "http://192.168.4.1";

        private static RestHelper _instance;
        /// <summary>
        /// Static, so constructing any RestHelper replaces the client used by every instance,
        /// including the singleton.
        /// </summary>
        private static IRestService _restApi;

        public RestHelper()
        {
            // The environment variable wins when set. Request bodies are serialized with
            // Newtonsoft, and Buffered makes Refit buffer request content before sending it.
            _restApi = RestService.For<IRestService>(Environment.GetEnvironmentVariable("WILDLIFE_CAMERA_URL") ?? BaseUrl, new RefitSettings(new NewtonsoftJsonContentSerializer()) { Buffered = true });
        }

        public static RestHelper Instance
        {
            get
            {
                // Lazy creation without locking; the first access builds the shared client in the
                // constructor.
                return _instance ?? (_instance = new RestHelper());
            }
        }

        /// <summary>
        /// Sent with every request and compared with the ping reply in IsConnectedAsync; that
        /// comparison is exact, case-sensitive string equality, so the format must match what the
        /// camera returns.
        /// </summary>
        public string NeededMacAddress { get; set; }

        public async Task UpdateWifiFirmwareAsync(ByteArrayContent byteContent, CancellationToken cancellationToken = new CancellationToken())
        {
            if (byteContent == null)
            {
                throw new ArgumentNullException("byteContent", "ByteContent for REST cannot be NULL");
            }

            // NeededMacAddress is read at call time, so changing it between calls redirects later
            // requests only.
            await _restApi.PostWifiFirmware(byteContent, cancellationToken, NeededMacAddress);
        }

        public async Task<BusyResponse> GetBusy(CancellationToken cancellationToken = new CancellationToken())
        {
            return await _restApi.GetBusy(cancellationToken, NeededMacAddress);
        }

        public async Task PostFormatAsync(CancellationToken cancellationToken = new CancellationToken())
        {
            await _restApi.PostFormat(cancellationToken, NeededMacAddress);
        }

        public async Task<WifiVersion> GetWifiFirmwareAsync(CancellationToken cancellationToken = new CancellationToken())
        {
            return await _restApi.GetWifiFirmware(cancellationToken, NeededMacAddress);
        }

        public async Task<CameraVersion> GetCameraFirmwareAsync(CancellationToken cancellationToken = new CancellationToken())
        {
            return await _restApi.GetCameraFirmware(cancellationToken, NeededMacAddress);
        }

        public async Task DeleteFilesAsync(List<int> idList, CancellationToken cancellationToken = new CancellationToken())
        {
            // A null or empty list is rejected locally, so no request is ever sent without IDs.
            if (idList == null)
            {
                throw new ArgumentNullException("idList", "Filelist for REST cannot be NULL");
            }
            if (idList.Count == 0)
            {
                throw new ArgumentException("Filelist for REST call cannot be empty", "idList");
            }

            await _restApi.DeleteFiles(idList, cancellationToken, NeededMacAddress);
        }

        public async Task<byte[]> GetThumbAsync(int idFile, CancellationToken cancellationToken = new CancellationToken())
        {
            // Only positive IDs are accepted; 0 or a negative value throws before any request is
            // made.
            if (idFile <= 0)
            {
                throw new ArgumentException("FileID for REST call must be greater than 0", "idFile");
            }

            var thumbnail = await _restApi.GetThumb(idFile, cancellationToken, NeededMacAddress);
            // The whole thumbnail is read into memory, unlike GetFileAsync, which hands back a
            // stream.
            return await thumbnail.ReadAsByteArrayAsync();
        }

        public async Task<Stream> GetFileAsync(int idFile, CancellationToken cancellationToken = new CancellationToken())
        {
            if (idFile <= 0)
            {
                throw new ArgumentException("FileID for REST call must be greater than 0", "idFile");
            }

            var file = await _restApi.GetFile(idFile, cancellationToken, NeededMacAddress);
            // The returned stream is not disposed here; disposing it is left to the caller.
            return await file.ReadAsStreamAsync();
        }

        public async Task<TimeInfo> GetTimeAsync(CancellationToken cancellationToken = new CancellationToken())
        {
            return await _restApi.GetTime(cancellationToken, NeededMacAddress);
        }

        public async Task PostTimeAsync(TimeInfo timeInfo, CancellationToken cancellationToken = new CancellationToken())
        {
            if (timeInfo == null)
            {
                throw new ArgumentNullException("timeInfo", "TimeInfo for REST call cannot be NULL");
            }

            await _restApi.PostTime(timeInfo, cancellationToken, NeededMacAddress);
        }

        public async Task<BatteryInfo> GetBatteryAsync(CancellationToken cancellationToken = new CancellationToken())
        {
            return await _restApi.GetBattery(cancellationToken, NeededMacAddress);
        }

        public async Task<Storage> GetStorageAsync(CancellationToken cancellationToken = new CancellationToken())
        {
            return await _restApi.GetStorage(cancellationToken, NeededMacAddress);
        }

        public async Task<List<Models.Rest.FileInfo>> GetFilesDetailsAsync(CancellationToken cancellationToken = new CancellationToken())
        {
            return await _restApi.GetFilesDetails(cancellationToken, NeededMacAddress);
        }

        public async Task<Settings> GetSettingsAsync(CancellationToken cancellationToken = new CancellationToken())
        {
            return await _restApi.GetSettings(cancellationToken, NeededMacAddress);
        }

        public async Task PostSettingsAsync(Settings settings, CancellationToken cancellationToken = new CancellationToken())
        {
            // Unlike PostTimeAsync, a null settings object is passed through to the client
            // unchecked.
            await _restApi.PostSettings(settings, cancellationToken, NeededMacAddress);
        }

        public async Task PostRebootAsync(CancellationToken cancellationToken = new CancellationToken())
        {
            await _restApi.PostReboot(cancellationToken, NeededMacAddress);
        }

        public async Task<Ping> GetPingAsync(CancellationToken cancellationToken = new CancellationToken())
        {
            return await _restApi.GetPing(cancellationToken, NeededMacAddress);
        }

        public void LogError(Exception ex, string methodName)
        {
            // Null or empty arguments throw rather than log, so callers inside a catch block can
            // raise a new exception from here.
            if (ex == null)
            {
                throw new ArgumentNullException("ex", "Exception cannot be NULL");
            }
            if (methodName == null)
            {
                throw new ArgumentNullException("methodName", "REST method name cannot be NULL");
            }
            if (methodName.Length == 0)
            {
                throw new ArgumentException("REST method name cannot be empty", "methodName");
            }

            Debug.WriteLine("RestHelper/" + methodName + " Exception");

            // Only one message is printed: the inner exception's when there is one, otherwise the
            // outer one's.
            if (ex.InnerException != null)
            {
                Debug.WriteLine("Inner Exception: ");
                Debug.WriteLine(ex.InnerException.Message);
            }
            else
            {
                Debug.WriteLine("Outer Exception: ");
                Debug.WriteLine(ex.Message);
            }
        }

        public async Task<bool> IsConnectedAsync()
        {
            var cancellationTokenSource = new CancellationTokenSource();
            try
            {
                System.Diagnostics.Debug.WriteLine("Wildlife: Ping sent");

                // Runs the ping on the thread pool so it can race a fixed PingTimeoutInMs delay.
                var pingTask = Task.Run(async () => await GetPingAsync(cancellationTokenSource.Token));
                Task whichTask = await Task.WhenAny(pingTask, Task.Delay(PingTimeoutInMs));
                // True only when the ping finishes first and its Mac equals NeededMacAddress. A
                // faulted ping makes Result throw, and a null Mac makes Equals throw, so both end
                // in the catch and return false.
                if (whichTask == pingTask && pingTask.Result.Mac.Equals(NeededMacAddress))
                {
                    System.Diagnostics.Debug.WriteLine("Wildlife: Ping response -> Mac: " + pingTask.Result.Mac);
                    return true;
                }
                else
                {
                    System.Diagnostics.Debug.WriteLine("Wildlife: No Ping Response within Timeout");
                    // Stops a ping still running after the timeout; also reached when a reply
                    // arrived in time but carried a different Mac.
                    cancellationTokenSource.Cancel();
                    return false;
                }
            }
            catch (Exception)
            {
                System.Diagnostics.Debug.WriteLine("Wildlife: Ping Exception occured");
                return false;
            }
            finally
            {
                // Disposed on every path, including the early returns and the exception path.
                cancellationTokenSource.Dispose();
            }
        }

        public string ConvertMacAddressFromByteToString(byte[] macAddress)
        {
            // Formats each byte as two uppercase hex digits with no separator, so {0x0A, 0xB1,
            // 0xFF} gives "0AB1FF". An empty array gives "", and a null array throws from Select.
            return string.Join("", macAddress.Select(x => string.Format("{0:X2}", x)));
        }
    }
}
