// Stand-in for the wildlife cameras in range: their HTTP API (as on the camera's own WiFi network) and, under /_radio/, their BLE and WiFi faces.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace CameraStandIn
{
    /// <summary>
    /// Serves every camera in range on 127.0.0.1. The camera API answers only for the camera whose
    /// WiFi network the phone has joined (none: 503).
    /// </summary>
    public class CameraServer
    {
        private readonly object _lock = new object();
        private HttpListener _listener;

        public IReadOnlyList<VirtualCamera> Cameras { get; private set; } = new List<VirtualCamera>();

        /// <summary>
        /// The camera whose network the phone is on, or null.
        /// </summary>
        public VirtualCamera JoinedCamera { get; set; }

        public int Port { get; private set; }
        public string Url => "http://127.0.0.1:" + Port;

        #region Start / Stop

        /// <summary>
        /// Starts listening; port 0 picks a free port (see Port and Url).
        /// </summary>
        public void Start(int port, IEnumerable<VirtualCamera> cameras)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            Cameras = cameras.ToList();
            _listener = new HttpListener();
            _listener.Prefixes.Add(Url + "/");
            _listener.Start();
            Task.Run(ListenAsync);
        }

        public void Stop()
        {
            _listener?.Close();
            _listener = null;
        }

        private async Task ListenAsync()
        {
            var listener = _listener;
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception) when (!listener.IsListening)
                {
                    return;
                }
                _ = Task.Run(() => Answer(context));
            }
        }

        #endregion

        #region Requests

        private void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            byte[] body;
            using (var stream = new MemoryStream())
            {
                request.InputStream.CopyTo(stream);
                body = stream.ToArray();
            }
            Action after = null;
            Result result;
            try
            {
                var path = request.Url.AbsolutePath.TrimEnd('/').Split('/', StringSplitOptions.RemoveEmptyEntries);
                result = path.Length > 0 && path[0] == "_radio" ? Radio(request.HttpMethod, path, body) : Api(request.HttpMethod, path, body, out after);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(request.HttpMethod + " " + request.Url.AbsolutePath + ": " + ex.Message);
                result = new Result(500);
            }
            try
            {
                response.StatusCode = result.Status;
                response.ContentType = result.ContentType;
                using (Stream content = result.File != null ? File.OpenRead(result.File) : new MemoryStream(result.Body))
                {
                    response.ContentLength64 = content.Length;
                    content.CopyTo(response.OutputStream);
                }
                response.Close();
            }
            catch (Exception)
            {
                // The client went away (e.g. a cancelled download).
                response.Abort();
            }
            lock (_lock)
            {
                after?.Invoke();
            }
        }

        /// <summary>
        /// The camera API of IRestService, answered by the joined camera.
        /// </summary>
        private Result Api(string method, string[] path, byte[] body, out Action after)
        {
            after = null;
            lock (_lock)
            {
                var camera = JoinedCamera;
                if (camera == null)
                {
                    return new Result(503);
                }
                var route = method + " /" + string.Join("/", path.Take(2));
                var id = path.Length == 3 && int.TryParse(path[2], out var i) ? i : 0;
                var file = camera.Files.FirstOrDefault(f => f.Id == id);
                switch (route)
                {
                    case "GET /settings":
                        return Result.Json(camera.Settings);
                    case "POST /settings":
                        camera.Settings = JsonNode.Parse(body).AsObject();
                        camera.Name = string.IsNullOrWhiteSpace((string)camera.Settings["name"]) ? camera.Name : (string)camera.Settings["name"];
                        return new Result(200);
                    case "GET /battery":
                        return Result.Json(new JsonObject { ["battery"] = camera.Battery });
                    case "GET /storage":
                        return Result.Json(camera.Storage());
                    case "GET /files/details":
                        return Result.Json(new JsonArray(camera.Files.Select(f => (JsonNode)new JsonObject
                        {
                            ["id"] = f.Id, ["type"] = f.Type, ["name"] = f.Name, ["timestamp"] = f.TimeStamp, ["size"] = f.Size
                        }).ToArray()));
                    case "GET /files/full":
                        return file == null ? new Result(404) : new Result(200, null, "application/octet-stream") { File = file.Path };
                    case "GET /files/thumb":
                        return file == null ? new Result(404) : new Result(200, file.Thumbnail(), "application/octet-stream");
                    case "POST /files/delete":
                        camera.DeleteFiles(JsonSerializer.Deserialize<List<int>>(body));
                        return new Result(200);
                    case "GET /files/busy":
                        return Result.Json(new JsonObject { ["busy"] = camera.Busy });
                    case "GET /time":
                        return Result.Json(new JsonObject { ["time"] = camera.Time });
                    case "POST /time":
                        camera.Time = JsonNode.Parse(body)["time"].GetValue<long>();
                        return new Result(200);
                    case "POST /format":
                        camera.DeleteFiles(camera.Files.Select(f => f.Id).ToList());
                        return new Result(200);
                    case "GET /firmware/wifi":
                        return Result.Json(new JsonObject { ["version"] = camera.WifiVersion });
                    case "GET /firmware/camera":
                        return Result.Json(new JsonObject { ["version"] = camera.CameraVersion });
                    case "POST /firmware/wifi":
                        // The camera restarts its WiFi: the phone drops off its network.
                        camera.StoreWifiFirmware(body);
                        after = () => JoinedCamera = JoinedCamera == camera ? null : JoinedCamera;
                        return new Result(200);
                    case "POST /reboot":
                        // The camera comes back with its WiFi off, to be opened over BLE again.
                        after = () =>
                        {
                            camera.WifiOpen = camera.PasswordAccepted = false;
                            JoinedCamera = JoinedCamera == camera ? null : JoinedCamera;
                        };
                        return new Result(200);
                    case "GET /ping":
                        return Result.Json(new JsonObject { ["mac"] = camera.MacText });
                    default:
                        return new Result(404);
                }
            }
        }

        /// <summary>
        /// The radio faces: /_radio/ble/scan, /_radio/ble/{id}, /_radio/ble/{id}/{service}/{characteristic}
        /// (GET reads, POST writes), /_radio/wifi/networks, /_radio/wifi/current, POST /_radio/wifi/join
        /// ({"ssid","password"}) and POST /_radio/wifi/leave.
        /// </summary>
        private Result Radio(string method, string[] path, byte[] body)
        {
            lock (_lock)
            {
                var face = method + " " + string.Join("/", path.Skip(1).Take(2));
                if (face == "GET ble/scan")
                {
                    return Result.Json(new JsonArray(Cameras.Select(c => (JsonNode)c.Advertisement()).ToArray()));
                }
                if (path.Length > 2 && path[1] == "ble")
                {
                    var camera = Cameras.FirstOrDefault(c => Guid.TryParse(path[2], out var id) && c.Id == id);
                    if (camera == null)
                    {
                        return new Result(404);
                    }
                    if (path.Length == 3)
                    {
                        return Result.Json(new JsonArray(camera.Advertisement()));
                    }
                    var characteristic = path.Length == 5 && path[3] == VirtualCamera.ServiceUuid.ToString() && Guid.TryParse(path[4], out var c) ? c : Guid.Empty;
                    if (method == "POST")
                    {
                        return new Result(camera.WriteCharacteristic(characteristic, body) ? 200 : 403);
                    }
                    var value = camera.ReadCharacteristic(characteristic);
                    return value == null ? new Result(405) : new Result(200, value, "application/octet-stream");
                }
                switch (face)
                {
                    case "GET wifi/networks":
                        return Result.Json(new JsonArray(Cameras.Where(c => c.WifiOpen).Select(c => (JsonNode)c.Name).ToArray()));
                    case "GET wifi/current":
                        return new Result(200, Encoding.UTF8.GetBytes(JoinedCamera?.Name ?? ""), "text/plain");
                    case "POST wifi/join":
                        var join = JsonNode.Parse(body);
                        var network = Cameras.FirstOrDefault(c => c.WifiOpen && c.Name == (string)join["ssid"]);
                        if (network == null || network.Password != (string)join["password"])
                        {
                            return new Result(network == null ? 404 : 403);
                        }
                        JoinedCamera = network;
                        return new Result(200);
                    case "POST wifi/leave":
                        JoinedCamera = null;
                        return new Result(200);
                    default:
                        return new Result(404);
                }
            }
        }

        #endregion

        private class Result
        {
            public Result(int status, byte[] body = null, string contentType = "text/plain")
            {
                Status = status;
                Body = body ?? new byte[0];
                ContentType = contentType;
            }

            public int Status { get; }
            public byte[] Body { get; }
            public string ContentType { get; }

            /// <summary>
            /// A file sent as the body (streamed, for large videos).
            /// </summary>
            public string File { get; set; }

            public static Result Json(JsonNode node)
            {
                return new Result(200, Encoding.UTF8.GetBytes(node.ToJsonString()), "application/json");
            }
        }
    }
}
