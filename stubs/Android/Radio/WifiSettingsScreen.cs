// Stand-in for Android's WiFi settings screen (what Settings.ActionWifiSettings opens): lists the networks in range and joins one.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Net.Wifi;

namespace Android.Provider
{
    /// <summary>
    /// Commands: "join SSID PASSWORD" (SSID may also be the network's line number), "back" closes.
    /// </summary>
    public sealed class WifiSettingsScreen : SystemScreen
    {
        #region Fields

        private readonly Action _done;
        private string _message;

        #endregion

        #region Constructors

        public WifiSettingsScreen(Action done)
        {
            _done = done;
        }

        #endregion

        #region SystemScreen

        public override string Title => "WiFi";

        public override IEnumerable<string> Lines
        {
            get
            {
                var wifi = WifiManager.Instance;
                if (!wifi.IsWifiEnabled)
                {
                    yield return "WiFi is off";
                }
                var joined = wifi.ConnectionInfo.SSID.Trim('"');
                foreach (var network in wifi.ScanResults)
                {
                    yield return network.Ssid + (network.Ssid == joined ? "  (connected)" : "");
                }
                yield return "join SSID PASSWORD | back";
                if (_message != null)
                {
                    yield return _message;
                }
            }
        }

        public override bool Handle(string command)
        {
            var parts = command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 1 && parts[0] == "back")
            {
                _done();
                return true;
            }
            if (parts.Length < 3 || parts[0] != "join")
            {
                return false;
            }
            var ssid = string.Join(" ", parts.Skip(1).Take(parts.Length - 2));
            var networks = WifiManager.Instance.ScanResults;
            if (int.TryParse(ssid, out var n) && n >= 1 && n <= networks.Count)
            {
                ssid = networks[n - 1].Ssid;
            }
            _message = WifiManager.Instance.Join(ssid, parts[parts.Length - 1]) ? "Connected to " + ssid : "Could not connect to " + ssid;
            return true;
        }

        #endregion
    }
}
