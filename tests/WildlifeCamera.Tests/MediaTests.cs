using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using WildlifeCamera.Helper;
using WildlifeCamera.Resources.Localization;
using Xunit;

namespace WildlifeCamera.Tests
{
    /// <summary>
    /// The media of a stored, joined camera whose folder holds two photos and one video: the lists,
    /// selection, download into the gallery and delete.
    /// </summary>
    public class MediaTests
    {
        #region Helpers

        private const string Popup = "--- popup ---";

        /// <summary>
        /// Pairs, opens the camera's media (photos in the grid, without names) and switches the
        /// view to the list, which names them; returns the list screen.
        /// </summary>
        private static string OpenMediaList(CameraSession session)
        {
            session.Pair();
            session.App.Execute("tap " + session.Camera.Name);
            session.App.WaitFor(s => s.Contains(AppResources.DevicePage_Media) && s.Contains(session.Camera.Battery + " %"), 30);
            session.App.Execute("tap " + AppResources.DevicePage_Media);

            var grid = session.App.WaitFor(s => Regex.Matches(s, "image DatabaseFileInfoThumbnailImageSource").Count == 2, 30);
            Assert.DoesNotContain("IMG0001.JPG", grid);
            session.App.Execute("tap ic_list_view.png");
            var list = session.App.WaitFor("IMG0001.JPG (tap)", 30);
            Assert.Contains("ic_grid_view.png", list);
            return list;
        }

        /// <summary>
        /// Taps the row of the named file, which toggles its selection.
        /// </summary>
        private static void TapFile(CameraSession session, string name)
        {
            var lines = session.App.WaitFor(name + " (tap)", 30).Split('\n');
            var row = lines.SkipWhile(l => !l.Contains(name)).Skip(1).First(l => l.EndsWith("] [  ]"));
            session.App.Execute("tap " + row.Substring(1, row.IndexOf(']') - 1));
        }

        /// <summary>
        /// Opens the select dialog and taps one of its buttons, each once it is enabled again (the
        /// commands drop taps for 750 ms after the last one).
        /// </summary>
        private static void SelectDialog(CameraSession session, string button)
        {
            session.App.WaitFor("] [toolbar] ic_more.png\n", 30);
            session.App.Execute("tap ic_more.png");
            session.App.WaitFor(s => Regex.IsMatch(s, @"\[ " + Regex.Escape(button) + @" \]$", RegexOptions.Multiline), 30);
            session.App.Execute("tap " + button);
        }

        /// <summary>
        /// The check boxes of the shown tab, in order ("x" or " ").
        /// </summary>
        private static string CheckBoxes(string screen)
        {
            return string.Concat(Regex.Matches(screen, @"^\[\d+\] \[( |x)\]$", RegexOptions.Multiline).Select(m => m.Groups[1].Value));
        }

        /// <summary>
        /// The list shows the file's name and, on the next line, its camera time stamp.
        /// </summary>
        private static void AssertShowsFile(string screen, CameraSession session, string name)
        {
            var date = DateTimeOffset.FromUnixTimeSeconds(session.Camera.Files.Single(f => f.Name == name).TimeStamp).LocalDateTime;
            Assert.Matches(Regex.Escape(name + " (tap)") + @"\n\[\d+\] " + Regex.Escape(date + " (tap)"), screen);
        }

        #endregion

        /// <summary>
        /// Lists two photos and two videos (one named in lower case) with names and dates; a
        /// selected photo and both videos are downloaded into the gallery (photo byte-equal, videos
        /// as readable MP4s), and the same photo downloaded again gets a new name.
        /// </summary>
        [Fact]
        public void DownloadsPhotoAndVideoIntoGallery()
        {
            using (var session = new CameraSession())
            {
                File.Copy(Path.Combine(session.MediaDir, "MOV0001.AVI"), Path.Combine(session.MediaDir, "MOV0002.avi"));
                var screen = OpenMediaList(session);
                var pictures = Path.Combine(session.App.Home, "Pictures", "Wildlife");
                var movies = Path.Combine(session.App.Home, "Movies", "Wildlife");

                Assert.Equal("  ", CheckBoxes(screen));
                AssertShowsFile(screen, session, "IMG0001.JPG");
                AssertShowsFile(screen, session, "IMG0002.JPG");
                Assert.DoesNotContain("MOV0001.AVI", screen);
                TapFile(session, "IMG0001.JPG");
                session.App.Execute("tap tab: " + AppResources.Overview_Videos_Many);
                screen = session.App.WaitFor("MOV0002.avi (tap)", 30);
                Assert.Equal("  ", CheckBoxes(screen));
                AssertShowsFile(screen, session, "MOV0001.AVI");
                TapFile(session, "MOV0001.AVI");
                TapFile(session, "MOV0002.avi");

                SelectDialog(session, AppResources.Media_SelectDialog_DownloadSelected);
                session.App.WaitFor(s => !s.Contains(Popup) && Directory.Exists(movies) && Directory.GetFiles(movies).Length == 2, 60);

                var photo = Path.Combine(pictures, "IMG0001.JPG");
                Assert.Equal(File.ReadAllBytes(Path.Combine(session.MediaDir, "IMG0001.JPG")), File.ReadAllBytes(photo));
                foreach (var video in Directory.GetFiles(movies))
                {
                    Assert.EndsWith(".mp4", video, StringComparison.OrdinalIgnoreCase);
                    var ffprobe = Process.Start(new ProcessStartInfo("ffprobe", $"-v error -show_entries stream=codec_type -of csv=p=0 \"{video}\"") { RedirectStandardOutput = true });
                    var streams = ffprobe.StandardOutput.ReadToEnd();
                    ffprobe.WaitForExit();
                    Assert.Equal(0, ffprobe.ExitCode);
                    Assert.Contains("video", streams);
                }

                // Again, the photo alone.
                TapFile(session, "MOV0001.AVI");
                TapFile(session, "MOV0002.avi");
                session.App.WaitFor(s => CheckBoxes(s) == "  ", 30);
                SelectDialog(session, AppResources.Media_SelectDialog_DownloadSelected);
                session.App.WaitFor(s => !s.Contains(Popup) && Directory.GetFiles(pictures).Length == 2, 60);

                var second = Directory.GetFiles(pictures).Single(f => f != photo);
                Assert.Equal(File.ReadAllBytes(photo), File.ReadAllBytes(second));
                Assert.Equal(2, Directory.GetFiles(movies).Length);
            }
        }

        /// <summary>
        /// Select all and deselect all change every item of both tabs; a deleted photo leaves the
        /// camera's folder, the database and the list.
        /// </summary>
        [Fact]
        public void SelectAllNoneAndDeletePhoto()
        {
            using (var session = new CameraSession())
            {
                OpenMediaList(session);
                TapFile(session, "IMG0002.JPG");
                session.App.WaitFor(s => CheckBoxes(s) == " x", 30);

                SelectDialog(session, AppResources.Media_SelectDialog_All);
                session.App.WaitFor(s => !s.Contains(Popup) && CheckBoxes(s) == "xx", 30);
                session.App.Execute("tap tab: " + AppResources.Overview_Videos_Many);
                session.App.WaitFor(s => s.Contains("MOV0001.AVI") && CheckBoxes(s) == "x", 30);
                SelectDialog(session, AppResources.Media_SelectDialog_DeselectAll);
                session.App.WaitFor(s => !s.Contains(Popup) && CheckBoxes(s) == " ", 30);
                session.App.Execute("tap tab: " + AppResources.Overview_Photos_Many);
                session.App.WaitFor(s => s.Contains("IMG0001.JPG") && CheckBoxes(s) == "  ", 30);

                TapFile(session, "IMG0002.JPG");
                SelectDialog(session, AppResources.Media_SelectDialog_DeleteSelected);
                session.App.WaitFor(AppResources.Media_SelectDialog_DeleteDialog_Confirm_Question, 30);
                session.App.Execute("alert yes");
                var screen = session.App.WaitFor(s => !s.Contains(Popup) && !s.Contains("IMG0002.JPG") && s.Contains("IMG0001.JPG"), 30);

                Assert.Equal(" ", CheckBoxes(screen));
                Assert.False(File.Exists(Path.Combine(session.MediaDir, "IMG0002.JPG")));
                Assert.True(File.Exists(Path.Combine(session.MediaDir, "IMG0001.JPG")));
                using (var db = new DatabaseConnector())
                {
                    var storage = db.GetDevicesAsync().Result.Single().Storages.Single();
                    var names = db.GetFilesInfosByStorageIdAsync(storage.Id).Result.Select(f => f.Name).OrderBy(n => n);
                    Assert.Equal(new[] { "IMG0001.JPG", "MOV0001.AVI" }, names);
                }
            }
        }
    }
}
