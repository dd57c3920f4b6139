/*
 * Decides whether the camera's WiFi firmware should be replaced by the image bundled in the app,
 * and uploads that image. The installed version is fetched from the camera through
 * RestHelper.Instance, and the bundled version is read from an embedded text resource. The two are
 * then compared as System.Version values. Fetch and parse failures in the checks are caught and
 * yield false rather than an exception, while the upload path lets its failures reach the caller.
 * Each check registers its cancellation source in _tokenList while its request runs and removes it
 * on both the success and failure paths.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using System.Net.Http;
using System.IO;
using System.Collections.ObjectModel;
using System.Reflection;

namespace WildlifeCamera.Helper
{
    public class FirmwareUpdateHelper
    {
        /// <summary>
        /// Cancellation sources of requests in flight; each async check adds one before its request
        /// and removes it whether the request succeeds or throws.
        /// </summary>
        private ObservableCollection<CancellationTokenSource> _tokenList;
        /// <summary>
        /// Source used by the most recent IsWifiUpdateAvailableAsync call; each call replaces it
        /// with a new one.
        /// </summary>
        private CancellationTokenSource _cancelToken;

        private static FirmwareUpdateHelper _instance;

        public static FirmwareUpdateHelper Instance
        {
            get
            {
                // Created lazily on first access with no locking; the public constructor can still
                // make separate instances, which do not share this instance's token list.
                return _instance ?? (_instance = new FirmwareUpdateHelper());
            }
        }

        private List<string> _firmwaresNeedingUpdate = new List<string>()
        {
            "1.0.16.0",
        };

        public FirmwareUpdateHelper()
        {
            _tokenList = new ObservableCollection<CancellationTokenSource>();
        }

        public async Task<bool> IsWifiUpdateAvailableAsync()
        {
            string wifiCurrentVersion = "";
            string wifiAvailableVersion = "";

            bool isWifiUpdateAvailable = false;

            _cancelToken = new CancellationTokenSource();
            _tokenList.Add(_cancelToken);

            try
            {
                // A network or deserialization failure here jumps to the catch and leaves the
                // result false, so an unreachable camera reads as "no update".
                wifiCurrentVersion = (await RestHelper.Instance.GetWifiFirmwareAsync(_cancelToken.Token)).Version;
                wifiAvailableVersion = GetShippedWifiVersion();
                isWifiUpdateAvailable = CheckWifiUpdateAvailable(wifiCurrentVersion, wifiAvailableVersion);

                _tokenList.Remove(_cancelToken);
            }
            catch (Exception)
            {
                _tokenList.Remove(_cancelToken);
            }

            return isWifiUpdateAvailable;
        }

        public string GetShippedWifiVersion()
        {
            string wifiShippedVersion = "";

            try
            {
                var assembly = GetType().GetTypeInfo().Assembly;
                Stream stream = assembly.GetManifestResourceStream("WildlifeCamera.Resources.Firmware.Version_Wifi.txt");
                using (StreamReader sr = new StreamReader(stream))
                {
                    wifiShippedVersion = sr.ReadToEnd();
                }
            }
            catch (Exception)
            {
                wifiShippedVersion = "0.0.0.0";
            }

            return wifiShippedVersion;
        }

        public string GetShippedCameraVersion()
        {
            string cameraShippedVersion = "";

            try
            {
                var assembly = GetType().GetTypeInfo().Assembly;
                Stream stream = assembly.GetManifestResourceStream("WildlifeCamera.Resources.Firmware.Version_Camera.txt");
                using (StreamReader sr = new StreamReader(stream))
                {
                    cameraShippedVersion = sr.ReadToEnd();
                }
            }
            catch (Exception)
            {
                cameraShippedVersion = "0.0.0.0";
            }

            return cameraShippedVersion;
        }

        /// <summary>
        /// Uploads the WiFi firmware image shipped with the app to the camera set in
        /// RestHelper.NeededMacAddress. Throws when the image is missing or the upload fails; the
        /// camera restarts its WiFi afterwards.
        /// </summary>
        public async Task UploadShippedWifiFirmwareAsync(CancellationToken cancellationToken = new CancellationToken())
        {
            byte[] firmware;

            var assembly = GetType().GetTypeInfo().Assembly;
            using (Stream stream = assembly.GetManifestResourceStream("WildlifeCamera.Resources.Firmware.Wifi_Firmware.bin"))
            using (MemoryStream ms = new MemoryStream())
            {
                // Buffers the whole image in memory so it can be posted as a single
                // ByteArrayContent.
                await stream.CopyToAsync(ms);
                firmware = ms.ToArray();
            }

            await RestHelper.Instance.UpdateWifiFirmwareAsync(new ByteArrayContent(firmware), cancellationToken);
        }

        public bool CheckWifiUpdateAvailable(string wifiCurrentVersion, string wifiShippedVersion)
        {
            try
            {
                Version currentVersion = new Version(wifiCurrentVersion);
                Version availableVersion = new Version(wifiShippedVersion);
                int versionComparison = currentVersion.CompareTo(availableVersion);

                if (versionComparison > 0)
                {
                    //wifiCurrentVersion is newer
                    return false;
                }
                else if (versionComparison < 0)
                {
                    //wifiShippedVersion is newer
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch(Exception)
            {
                return false;
            }
        }

        public async Task<bool> CheckNeedsImportantWifiUpdateAsync()
        {
            var cancelToken = new CancellationTokenSource();
            _tokenList.Add(cancelToken);

            try
            {
                // That call fetches the installed version on its own; the version is then fetched
                // a second time below with this method's token.
                if (await IsWifiUpdateAvailableAsync())
                {
                    string wifiCurrentVersion = (await RestHelper.Instance.GetWifiFirmwareAsync(cancelToken.Token)).Version;

                    _tokenList.Remove(cancelToken);

                    return _firmwaresNeedingUpdate.Contains(wifiCurrentVersion);
                }

                _tokenList.Remove(cancelToken);
            }
            catch (Exception)
            {
                _tokenList.Remove(cancelToken);
            }

            return false;
        }
    }
}
