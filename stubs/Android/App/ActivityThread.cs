// Stand-in for Android's ActivityThread: starts the app process (main loop, application context) and runs the activity stack.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;

namespace Android.App
{
    /// <summary>
    /// Starts and stops the stand-in phone's app and keeps its activities, the last one on top.
    /// Activity starts and finishes are posted to the main loop, as Android does.
    /// </summary>
    public static class ActivityThread
    {
        #region Fields

        private static readonly List<Activity> _activities = new List<Activity>();

        #endregion

        #region Properties

        /// <summary>
        /// The activity on top, or null when the app has no activity left.
        /// </summary>
        public static Activity Foreground => _activities.LastOrDefault(a => !a.IsFinishing);

        #endregion

        #region Methods

        /// <summary>
        /// Starts the main loop and launches the given activity on it, as the home screen does.
        /// </summary>
        public static void Start(Type launcherActivity)
        {
            Stop();
            Application.MainThread = new MainLoop();
            // The app's own files folder (what MyDocuments names on the phone) always exists.
            System.IO.Directory.CreateDirectory(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments, System.Environment.SpecialFolderOption.DoNotVerify));
            var intent = new Intent(Application.Context, launcherActivity);
            Application.MainThread.Post(() => Launch(intent));
        }

        /// <summary>
        /// Pauses and destroys every activity (top first), then ends the main loop.
        /// </summary>
        public static void Stop()
        {
            var loop = Application.MainThread;
            if (loop == null)
            {
                return;
            }

            if (loop.IsRunning)
            {
                loop.Invoke(() =>
                {
                    foreach (var activity in _activities.AsEnumerable().Reverse().ToList())
                    {
                        activity.IsFinishing = true;
                        activity.PerformDestroy();
                    }
                    _activities.Clear();
                    SystemScreen.Current = null;
                });
            }
            loop.Quit();
            Application.MainThread = null;
        }

        /// <summary>
        /// Starts the activity named by the intent, or the phone's own screen for the actions the
        /// stand-in knows (image chooser, WiFi settings); anything else has no activity to answer it.
        /// </summary>
        internal static void StartActivity(Activity caller, Intent intent, int requestCode)
        {
            if (intent.ComponentType != null)
            {
                Application.MainThread.Post(() => Launch(intent));
                return;
            }

            var target = intent.Action == Intent.ActionChooser ? intent.GetExtra(Intent.ExtraIntent) as Intent : intent;
            if (target != null && target.Type != null && target.Type.StartsWith("image/")
                && (target.Action == Intent.ActionOpenDocument || target.Action == Intent.ActionGetContent))
            {
                ShowSystemScreen(caller, requestCode, done => new PictureChooser(intent.GetExtra(Intent.ExtraTitle) as string, done));
            }
            else if (intent.Action == Provider.Settings.ActionWifiSettings)
            {
                ShowSystemScreen(caller, requestCode, done => new Provider.WifiSettingsScreen(() => done(Result.Canceled, null)));
            }
            else
            {
                throw new ActivityNotFoundException("No Activity found to handle " + intent);
            }
        }

        /// <summary>
        /// Pauses the caller and shows the screen; when the screen is done the caller gets the
        /// result (for a request code of 0 or more) and is resumed.
        /// </summary>
        private static void ShowSystemScreen(Activity caller, int requestCode, Func<Action<Result, Intent>, SystemScreen> create)
        {
            Application.MainThread.Post(() =>
            {
                caller?.PerformPause();
                SystemScreen.Current = create((result, data) =>
                {
                    SystemScreen.Current = null;
                    if (caller != null && requestCode >= 0)
                    {
                        caller.PerformActivityResult(requestCode, result, data);
                    }
                    if (caller != null && Foreground == caller)
                    {
                        caller.PerformResume();
                    }
                });
            });
        }

        internal static void Finish(Activity activity)
        {
            activity.IsFinishing = true;
            Application.MainThread.Post(() =>
            {
                if (!_activities.Remove(activity))
                {
                    return;
                }
                activity.PerformDestroy();
                Foreground?.PerformResume();
            });
        }

        /// <summary>
        /// Pauses the top activity, creates and resumes the new one.
        /// </summary>
        private static void Launch(Intent intent)
        {
            Foreground?.PerformPause();
            var activity = (Activity)Activator.CreateInstance(intent.ComponentType);
            _activities.Add(activity);
            activity.PerformCreate();
            if (!activity.IsFinishing)
            {
                activity.PerformResume();
            }
        }

        #endregion
    }
}
