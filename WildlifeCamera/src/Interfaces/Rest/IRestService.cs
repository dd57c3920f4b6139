/*
 * Declares the camera's HTTP endpoints, grouped by resource, from which Refit builds the client:
 * settings, battery, storage, files, time, format, firmware, reboot and ping. Bodies are JSON by
 * default through the interface-level Content-Type header. The file, thumbnail and firmware-upload
 * calls override that header with octet-stream and pass raw HttpContent instead of a model. Each
 * method's token is handed to the HTTP request, so cancelling it ends the call with a cancellation
 * exception.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using WildlifeCamera.Models.Rest;
using Refit;
using System.Threading;
using System.Net.Http;

namespace WildlifeCamera.Interfaces.Rest
{
    /// <summary>
    /// Refit client for the camera's HTTP API over its Wi-Fi. Every call sends the camera's MAC in
    /// X-If-Mac and takes a token for timeouts.
    /// </summary>
    [Headers("Content-Type: application/json")]
    public interface IRestService
    {
        // Settings
        [Get("/settings")]
        Task<Settings> GetSettings(CancellationToken cancellationToken, [Header("X-If-Mac")] string mac);
        /// <summary>
        /// Posts the whole Settings object as the JSON body; no response content is read.
        /// </summary>
        [Post("/settings")]
        Task PostSettings([Body] Settings settings, CancellationToken cancellationToken, [Header("X-If-Mac")] string mac);

        // Battery
        [Get("/battery")]
        Task<BatteryInfo> GetBattery(CancellationToken cancellationToken, [Header("X-If-Mac")] string mac);

        // Storage
        [Get("/storage")]
        Task<Storage> GetStorage(CancellationToken cancellationToken, [Header("X-If-Mac")] string mac);

        // Files
        [Get("/files/details")]
        Task<List<Models.Rest.FileInfo>> GetFilesDetails(CancellationToken cancellationToken, [Header("X-If-Mac")] string mac);
        /// <summary>
        /// The method-level header takes precedence over the interface's, and the response comes
        /// back as undeserialized HttpContent. AliasAs fills {id} from fileId, so fileId 42
        /// requests /files/full/42.
        /// </summary>
        [Headers("Content-Type: application/octet-stream")]
        [Get("/files/full/{id}")]
        Task<HttpContent> GetFile([AliasAs("id")]int fileId, CancellationToken cancellationToken, [Header("X-If-Mac")] string mac);
        /// <summary>
        /// Same shape as GetFile, on the /files/thumb route.
        /// </summary>
        [Headers("Content-Type: application/octet-stream")]
        [Get("/files/thumb/{id}")]
        Task<HttpContent> GetThumb([AliasAs("id")]int fileId, CancellationToken cancellationToken, [Header("X-If-Mac")] string mac);
        /// <summary>
        /// The ids are sent as a JSON array, so [3, 7] names two files in one request.
        /// </summary>
        [Post("/files/delete")]
        Task DeleteFiles([Body] List<int> fileList, CancellationToken cancellationToken, [Header("X-If-Mac")] string mac);
        [Get("/files/busy")]
        Task<BusyResponse> GetBusy(CancellationToken cancellationToken, [Header("X-If-Mac")] string mac);

        // Time
        [Get("/time")]
        Task<TimeInfo> GetTime(CancellationToken cancellationToken, [Header("X-If-Mac")] string mac);
        [Post("/time")]
        Task PostTime([Body] TimeInfo time, CancellationToken cancellationToken, [Header("X-If-Mac")] string mac);

        // Format
        [Post("/format")]
        Task PostFormat(CancellationToken cancellationToken, [Header("X-If-Mac")] string mac);

        // Firmware
        [Get("/firmware/wifi")]
        Task<WifiVersion> GetWifiFirmware(CancellationToken cancellationToken, [Header("X-If-Mac")] string mac);
        [Get("/firmware/camera")]
        Task<CameraVersion> GetCameraFirmware(CancellationToken cancellationToken, [Header("X-If-Mac")] string mac);
        /// <summary>
        /// The firmware HttpContent is sent unchanged as the body and labelled as octet-stream.
        /// </summary>
        [Headers("Content-Type: application/octet-stream")]
        [Post("/firmware/wifi")]
        Task PostWifiFirmware([Body] HttpContent firmware, CancellationToken cancellationToken, [Header("X-If-Mac")] string mac);

        // Reboot
        [Post("/reboot")]
        Task PostReboot(CancellationToken cancellationToken, [Header("X-If-Mac")] string mac);

        // Ping
        [Get("/ping")]
        Task<Ping> GetPing(CancellationToken cancellationToken, [Header("X-If-Mac")] string mac);
    }
}
