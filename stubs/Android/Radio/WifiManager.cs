// Stand-in for Android.Net.Wifi (WifiManager, WifiConfiguration, WifiInfo, ScanResult): joins camera networks through the camera stand-in's radio paths (WILDLIFE_CAMERA_URL).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;

namespace Android.Net.Wifi
{
    /// <summary>
    /// The phone's one WiFi manager. Which network the phone has joined is kept by the camera
    /// stand-in, since only that camera's API answers.
    /// </summary>
    public class WifiManager
    {
        private static readonly HttpClient _http = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        private readonly List<WifiConfiguration> _configuredNetworks = new List<WifiConfiguration>();

        private WifiManager()
        {
        }

        public static WifiManager Instance { get; } = new WifiManager();

        public bool IsWifiEnabled { get; private set; } = true;

        /// <summary>
        /// The joined network; SSID is "&lt;unknown ssid&gt;" when none is joined.
        /// </summary>
        public WifiInfo ConnectionInfo
        {
            get
            {
                var ssid = IsWifiEnabled ? Send(HttpMethod.Get, "current")?.Content.ReadAsStringAsync().Result : null;
                return new WifiInfo(string.IsNullOrEmpty(ssid) ? WifiInfo.UnknownSsid : "\"" + ssid + "\"");
            }
        }

        /// <summary>
        /// The networks in range, i.e. the cameras whose WiFi is open.
        /// </summary>
        public IList<ScanResult> ScanResults
        {
            get
            {
                var response = IsWifiEnabled ? Send(HttpMethod.Get, "networks") : null;
                return (response?.Content.ReadFromJsonAsync<List<string>>().Result ?? new List<string>()).Select(s => new ScanResult { Ssid = s }).ToList();
            }
        }

        public bool SetWifiEnabled(bool enabled)
        {
            if (!enabled)
            {
                Disconnect();
            }
            IsWifiEnabled = enabled;
            return true;
        }

        /// <summary>
        /// Stores the network and returns its id for EnableNetwork.
        /// </summary>
        public int AddNetwork(WifiConfiguration config)
        {
            _configuredNetworks.Add(config);
            return _configuredNetworks.Count - 1;
        }

        /// <summary>
        /// Joins the stored network; false when WiFi is off, the network is not in range or the
        /// password is wrong.
        /// </summary>
        public bool EnableNetwork(int netId, bool attemptConnect)
        {
            if (!IsWifiEnabled || netId < 0 || netId >= _configuredNetworks.Count)
            {
                return false;
            }
            var config = _configuredNetworks[netId];
            return Join(config.Ssid.Trim('"'), config.PreSharedKey?.Trim('"'));
        }

        public bool Disconnect()
        {
            return Send(HttpMethod.Post, "leave") != null;
        }

        /// <summary>
        /// Joins a network by its plain SSID and password (also used by the WiFi settings screen).
        /// </summary>
        public bool Join(string ssid, string password)
        {
            return IsWifiEnabled && Send(HttpMethod.Post, "join", JsonContent.Create(new { ssid, password })) != null;
        }

        /// <summary>
        /// Null when the stand-in is not set, not reachable or refuses.
        /// </summary>
        private static HttpResponseMessage Send(HttpMethod method, string path, HttpContent content = null)
        {
            var url = Environment.GetEnvironmentVariable("WILDLIFE_CAMERA_URL");
            if (string.IsNullOrEmpty(url))
            {
                return null;
            }
            try
            {
                var response = _http.Send(new HttpRequestMessage(method, url.TrimEnd('/') + "/_radio/wifi/" + path) { Content = content });
                return response.IsSuccessStatusCode ? response : null;
            }
            catch (HttpRequestException)
            {
                return null;
            }
        }
    }

    /// <summary>
    /// A network to join; Ssid and PreSharedKey are quoted as Android expects ("\"name\"").
    /// </summary>
    public class WifiConfiguration
    {
        public string Ssid { get; set; }
        public string PreSharedKey { get; set; }
    }

    public class WifiInfo
    {
        public const string UnknownSsid = "<unknown ssid>";

        public WifiInfo(string ssid)
        {
            SSID = ssid;
        }

        /// <summary>
        /// The joined network's name in quotes.
        /// </summary>
        public string SSID { get; }
    }

    public class ScanResult
    {
        public string Ssid { get; set; }
    }
}
