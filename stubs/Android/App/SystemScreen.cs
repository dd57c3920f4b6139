// Stand-in for Android's own screens (choosers, settings) shown over the app on the text screen.
using System.Collections.Generic;

namespace Android.App
{
    /// <summary>
    /// A screen of the phone itself. While Current is set the text screen shows it on top of
    /// everything and hands it each typed command first.
    /// </summary>
    public abstract class SystemScreen
    {
        public static SystemScreen Current { get; set; }

        public abstract string Title { get; }

        /// <summary>
        /// Printed as numbered lines.
        /// </summary>
        public abstract IEnumerable<string> Lines { get; }

        /// <summary>
        /// True when the command was consumed.
        /// </summary>
        public abstract bool Handle(string command);
    }
}
