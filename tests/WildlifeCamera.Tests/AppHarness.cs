using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Xamarin.Forms.Platform.Android;
using Xunit;

// The app's platform (main loop, activities, Application.Current) is one per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WildlifeCamera.Tests
{
    /// <summary>
    /// Starts the app in this process as the launcher does: a fresh temporary HOME plus the given
    /// environment, then the [Activity(MainLauncher = true)] activity through the Android stand-in.
    /// Dispose stops the app and restores the environment, so tests can run one after another.
    /// </summary>
    public sealed class AppHarness : IDisposable
    {
        #region Fields

        private readonly Dictionary<string, string> _savedEnvironment = new Dictionary<string, string>();
        private readonly bool _ownsHome;

        #endregion

        #region Constructors

        /// <summary>
        /// A given home is reused (an app restart) and left in place on Dispose.
        /// </summary>
        public AppHarness(IDictionary<string, string> environment = null, string home = null)
        {
            _ownsHome = home == null;
            Home = home ?? Path.Combine(Path.GetTempPath(), "wildlifecamera-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Home);

            var variables = new Dictionary<string, string>(environment ?? new Dictionary<string, string>()) { ["HOME"] = Home };
            foreach (var variable in variables)
            {
                _savedEnvironment[variable.Key] = Environment.GetEnvironmentVariable(variable.Key);
                Environment.SetEnvironmentVariable(variable.Key, variable.Value);
            }

            var launcher = typeof(Droid.MainActivity).Assembly.GetTypes()
                .Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            ActivityThread.Start(launcher);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The app's HOME (database, Pictures, Movies, PropertyStore.forms).
        /// </summary>
        public string Home { get; }

        /// <summary>
        /// The text screen as it is now.
        /// </summary>
        public string Screen => TextScreen.Current.Render();

        #endregion

        #region Methods

        /// <summary>
        /// Runs a text screen command (see TextScreen); throws with the screen when it fails.
        /// </summary>
        public void Execute(string command)
        {
            var error = TextScreen.Current.Execute(command);
            if (error.Length > 0)
            {
                throw new InvalidOperationException(command + ": " + error + "\n" + Screen);
            }
        }

        /// <summary>
        /// Waits until the screen shows the text and returns the screen.
        /// </summary>
        public string WaitFor(string text, int seconds = 20)
        {
            return TextScreen.Current.WaitFor(text, TimeSpan.FromSeconds(seconds));
        }

        public string WaitFor(Func<string, bool> condition, int seconds = 20)
        {
            return TextScreen.Current.WaitFor(condition, TimeSpan.FromSeconds(seconds));
        }

        public void Dispose()
        {
            ActivityThread.Stop();
            foreach (var variable in _savedEnvironment)
            {
                Environment.SetEnvironmentVariable(variable.Key, variable.Value);
            }
            try
            {
                if (_ownsHome)
                {
                    Directory.Delete(Home, true);
                }
            }
            catch (IOException)
            {
            }
        }

        #endregion
    }
}
