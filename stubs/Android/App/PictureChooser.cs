// Stand-in for Android's document/image chooser: picks a picture file from the phone's storage ($HOME).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;

namespace Android.App
{
    /// <summary>
    /// Lists the pictures under $HOME/Pictures. Commands: "tap N" chooses listed file N,
    /// "open PATH" chooses any image file (relative paths are taken from $HOME), "back" cancels.
    /// </summary>
    internal sealed class PictureChooser : SystemScreen
    {
        #region Fields

        private static readonly string[] _extensions = { ".jpg", ".jpeg", ".png", ".gif", ".bmp", ".webp" };
        private readonly string _title;
        private readonly Action<Result, Intent> _done;
        private readonly List<string> _files;
        private string _error;

        #endregion

        #region Constructors

        public PictureChooser(string title, Action<Result, Intent> done)
        {
            _title = title;
            _done = done;
            var pictures = Path.Combine(Home, OS.Environment.DirectoryPictures);
            _files = Directory.Exists(pictures)
                ? Directory.EnumerateFiles(pictures, "*", SearchOption.AllDirectories)
                    .Where(f => _extensions.Contains(Path.GetExtension(f).ToLowerInvariant())).OrderBy(f => f).ToList()
                : new List<string>();
        }

        #endregion

        #region SystemScreen

        public override string Title => _title ?? "Choose a picture";

        public override IEnumerable<string> Lines
        {
            get
            {
                foreach (var file in _files)
                {
                    yield return Path.GetRelativePath(Home, file);
                }
                yield return _files.Count == 0 ? "(no pictures in ~/Pictures) open PATH | back" : "tap N | open PATH | back";
                if (_error != null)
                {
                    yield return _error;
                }
            }
        }

        public override bool Handle(string command)
        {
            var parts = command.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            var verb = parts.Length > 0 ? parts[0].ToLowerInvariant() : "";
            if (verb == "back")
            {
                _done(Result.Canceled, null);
                return true;
            }
            if (parts.Length < 2)
            {
                return false;
            }

            string path = null;
            if (verb == "tap" && int.TryParse(parts[1], out var n) && n >= 1 && n <= _files.Count)
            {
                path = _files[n - 1];
            }
            else if (verb == "open")
            {
                path = Path.GetFullPath(Path.Combine(Home, parts[1].Trim()));
            }
            else
            {
                return false;
            }

            if (!File.Exists(path))
            {
                _error = "no such file: " + path;
                return true;
            }
            // This stub returns a file URI built from the chosen path. The system picker for
            // ACTION_OPEN_DOCUMENT hands back a content URI instead.
            _done(Result.Ok, new Intent().SetData(Net.Uri.FromFile(new Java.IO.File(path))));
            return true;
        }

        #endregion

        private static string Home => System.Environment.GetEnvironmentVariable("HOME");
    }
}
