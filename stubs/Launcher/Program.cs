// Stand-in for Android's home screen: launches the app's MainLauncher activity and shows the text screen on the console.
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Xamarin.Forms.Platform.Android;

namespace Launcher
{
    /// <summary>
    /// Loads WildlifeCamera.Droid, starts its [Activity(MainLauncher = true)] activity and prints the
    /// text screen after each command and whenever it changes. Commands come from stdin (one per
    /// line, see TextScreen) until end of input or "quit".
    /// </summary>
    public static class Program
    {
        private static readonly object _console = new object();
        private static string _shown = "";
        private static bool _quitting;
        private static bool _printedSinceCommand;

        public static int Main(string[] args)
        {
            var droid = Assembly.Load("WildlifeCamera.Droid");
            var launcher = droid.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            if (launcher == null)
            {
                Console.Error.WriteLine("WildlifeCamera.Droid has no [Activity(MainLauncher = true)]");
                return 1;
            }

            ActivityThread.Start(launcher);
            using (var watcher = new Timer(_ => Show(false), null, 500, 500))
            {
                string command;
                while ((command = Console.ReadLine()) != null && command.Trim() != "quit")
                {
                    if (command.Trim().Length == 0)
                    {
                        continue;
                    }
                    lock (_console)
                    {
                        Console.WriteLine("> " + command);
                        _printedSinceCommand = false;
                    }
                    var error = TextScreen.Current.Execute(command);
                    if (error.Length > 0)
                    {
                        lock (_console)
                        {
                            Console.WriteLine("! " + error);
                        }
                    }
                    Thread.Sleep(300);
                    Show(true);
                }
                lock (_console)
                {
                    _quitting = true;
                }
            }
            ActivityThread.Stop();
            return 0;
        }

        /// <summary>
        /// Prints the screen when it differs from the one printed last, or when forced and nothing
        /// was printed since the last command.
        /// </summary>
        private static void Show(bool force)
        {
            lock (_console)
            {
                if (_quitting)
                {
                    return;
                }
                string screen;
                try
                {
                    screen = TextScreen.Current.Render();
                }
                catch (Exception e)
                {
                    screen = "(screen not available: " + e.Message + ")\n";
                }
                if (screen != _shown || (force && !_printedSinceCommand))
                {
                    _shown = screen;
                    _printedSinceCommand = true;
                    Console.WriteLine("----------------------------------------");
                    Console.Write(screen);
                }
            }
        }
    }
}
