// Stand-in for Android.OS (Bundle, Build.VERSION, Environment storage folders) and Android.Net.Uri.
using System.IO;

namespace Android.OS
{
    /// <summary>
    /// Saved instance state; the stand-in never restores an activity, so it is always empty.
    /// </summary>
    public sealed class Bundle
    {
    }

    /// <summary>
    /// API levels; the stand-in reads the level from ANDROID_SDK_INT.
    /// </summary>
    public enum BuildVersionCodes
    {
        Kitkat = 19,
        Q = 29
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// ANDROID_SDK_INT, or 28 when unset.
            /// </summary>
            public static BuildVersionCodes SdkInt =>
                (BuildVersionCodes)(int.TryParse(System.Environment.GetEnvironmentVariable("ANDROID_SDK_INT"), out var level) ? level : 28);
        }
    }

    /// <summary>
    /// Shared storage: the public folders are $HOME/Pictures, $HOME/Movies and so on.
    /// </summary>
    public static class Environment
    {
        public const string DirectoryPictures = "Pictures";
        public const string DirectoryMovies = "Movies";

        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
        {
            return new Java.IO.File(Path.Combine(System.Environment.GetEnvironmentVariable("HOME"), type));
        }
    }
}

namespace Android.Net
{
    /// <summary>
    /// A file URI (the only kind the stand-in hands out).
    /// </summary>
    public sealed class Uri
    {
        private Uri(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public static Uri FromFile(Java.IO.File file)
        {
            return new Uri(file.AbsolutePath);
        }

        public override string ToString()
        {
            return "file://" + Path;
        }
    }
}
