// Stand-in for the wildlife cameras in range, as a program: dotnet run --project stubs/Camera -- --port 8080 --camera NAME,MAC,PASSWORD,MEDIA_DIR[,WIFI_VERSION] ...
using System;
using System.Collections.Generic;
using System.Threading;

namespace CameraStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var port = 8080;
            var cameras = new List<VirtualCamera>();
            for (var i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port")
                {
                    port = int.Parse(args[i + 1]);
                }
                else if (args[i] == "--camera")
                {
                    cameras.Add(VirtualCamera.Parse(args[i + 1]));
                }
            }
            if (args.Length % 2 != 0 || cameras.Count == 0)
            {
                Console.Error.WriteLine("Usage: --port 8080 --camera NAME,MAC,PASSWORD,MEDIA_DIR[,WIFI_VERSION] [--camera ...]");
                return 2;
            }

            var server = new CameraServer();
            server.Start(port, cameras);
            Console.WriteLine("Cameras listening on " + server.Url + " (set WILDLIFE_CAMERA_URL=" + server.Url + "):");
            foreach (var camera in cameras)
            {
                Console.WriteLine("  " + camera.Name + "  MAC " + camera.MacText + "  " + camera.Files.Count + " files in " + camera.MediaDir);
            }

            var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            stop.Wait();
            server.Stop();
            return 0;
        }
    }
}
