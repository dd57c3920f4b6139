// Stand-in for Java.Lang.Object, Java.IO.File and Java.Util.Locale.
using System.Globalization;
using System.IO;

namespace Java.Lang
{
    /// <summary>
    /// Base of the bound Java types.
    /// </summary>
    public class Object
    {
    }
}

namespace Java.IO
{
    /// <summary>
    /// A path in the file system.
    /// </summary>
    public class File : Lang.Object
    {
        private readonly string _path;

        public File(string path)
        {
            _path = path;
        }

        public File(string parent, string child)
        {
            _path = System.IO.Path.Combine(parent, child);
        }

        public string AbsolutePath => System.IO.Path.GetFullPath(_path);

        public bool Exists()
        {
            return System.IO.File.Exists(_path) || Directory.Exists(_path);
        }

        /// <summary>
        /// False when the folder was there already.
        /// </summary>
        public bool Mkdirs()
        {
            if (Exists())
            {
                return false;
            }
            Directory.CreateDirectory(_path);
            return true;
        }

        /// <summary>
        /// Deletes a file or an empty folder; false when there was nothing to delete.
        /// </summary>
        public bool Delete()
        {
            if (System.IO.File.Exists(_path))
            {
                System.IO.File.Delete(_path);
                return true;
            }
            if (Directory.Exists(_path) && Directory.GetFileSystemEntries(_path).Length == 0)
            {
                Directory.Delete(_path);
                return true;
            }
            return false;
        }
    }
}

namespace Java.Util
{
    /// <summary>
    /// A locale; Default follows the process culture, e.g. de-CH gives de_CH.
    /// </summary>
    public sealed class Locale : Lang.Object
    {
        private readonly string _language;
        private readonly string _country;

        private Locale(string language, string country)
        {
            _language = language;
            _country = country;
        }

        public static Locale Default
        {
            get
            {
                var name = CultureInfo.CurrentCulture.Name;
                if (name.Length == 0)
                {
                    return new Locale("en", "US");
                }
                var parts = name.Split('-');
                var country = parts.Length > 1 && parts[parts.Length - 1].Length == 2 ? parts[parts.Length - 1].ToUpperInvariant() : "";
                return new Locale(parts[0], country);
            }
        }

        public override string ToString()
        {
            return _country.Length == 0 ? _language : _language + "_" + _country;
        }
    }
}
