// Stand-in for the native video converter library: hands the conversion on to the ffmpeg program.
using System;
using System.Diagnostics;
using System.Globalization;
using WildlifeCamera.Models;

namespace WildlifeCamera.Droid.Helpers
{
    public static class VideoConverterNative
    {
        /// <summary>
        /// Converts the AVI at sourcePath into an MP4 (H.264/AAC) at destinationPath and blocks until
        /// ffmpeg ends. Status gets Running with the percent done (0-100) as ffmpeg reports it, then
        /// Eos; a false answer stops ffmpeg. Message gets ffmpeg's own output lines. True when ffmpeg
        /// converted the whole file.
        /// </summary>
        public static bool SuConverterRun(string sourcePath, string destinationPath, Func<VideoConverterState, float, bool> status, Action<string> message)
        {
            var start = new ProcessStartInfo("ffmpeg")
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false
            };
            foreach (var argument in new[] { "-hide_banner", "-nostdin", "-y", "-i", sourcePath, "-c:v", "libx264", "-pix_fmt", "yuv420p",
                "-c:a", "aac", "-movflags", "+faststart", "-progress", "pipe:1", "-nostats", destinationPath })
            {
                start.ArgumentList.Add(argument);
            }

            double durationSeconds = 0;
            var stopped = false;
            using (var ffmpeg = Process.Start(start))
            {
                // stderr: the log, with the input's "Duration: 00:01:02.50" near the top.
                ffmpeg.ErrorDataReceived += (sender, e) =>
                {
                    if (string.IsNullOrWhiteSpace(e.Data))
                    {
                        return;
                    }
                    var at = e.Data.IndexOf("Duration: ", StringComparison.Ordinal);
                    if (at >= 0 && durationSeconds == 0
                        && TimeSpan.TryParse(e.Data.Substring(at + 10).Split(',')[0], CultureInfo.InvariantCulture, out var duration))
                    {
                        durationSeconds = duration.TotalSeconds;
                    }
                    message(e.Data.Trim());
                };
                ffmpeg.BeginErrorReadLine();

                // stdout: "-progress" blocks of key=value lines, e.g. out_time_us=1234567.
                string line;
                while ((line = ffmpeg.StandardOutput.ReadLine()) != null)
                {
                    if (stopped || !line.StartsWith("out_time_us=", StringComparison.Ordinal)
                        || !long.TryParse(line.Substring(12), out var microseconds) || durationSeconds <= 0)
                    {
                        continue;
                    }
                    var percent = (float)Math.Min(100, microseconds / 1e4 / durationSeconds);
                    if (!status(VideoConverterState.Running, percent))
                    {
                        stopped = true;
                        ffmpeg.Kill();
                    }
                }
                ffmpeg.WaitForExit();

                if (stopped || ffmpeg.ExitCode != 0)
                {
                    return false;
                }
            }

            status(VideoConverterState.Eos, 100);
            return true;
        }
    }
}
