// Stand-in for Android.App.Activity, ActivityAttribute, Result and Application: the activity lifecycle driven by ActivityThread.
using System;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
    /// <summary>
    /// Marks an activity; the launcher starts the one with MainLauncher = true.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public string Icon { get; set; }
        public string RoundIcon { get; set; }
    }

    /// <summary>
    /// Result codes handed to OnActivityResult.
    /// </summary>
    public enum Result
    {
        Canceled = 0,
        Ok = -1
    }

    /// <summary>
    /// The application object: Context is the application context (there from process start), MainThread the UI loop.
    /// </summary>
    public class Application : Context
    {
        public static Context Context { get; } = new Application();

        public static MainLoop MainThread { get; internal set; }
    }

    /// <summary>
    /// One screen of the app. ActivityThread creates it and calls the lifecycle methods on the
    /// main thread: OnCreate, OnResume, then OnPause when covered and OnDestroy when finished.
    /// </summary>
    public class Activity : Context
    {
        #region Properties

        public Window Window { get; } = new Window();

        public bool IsFinishing { get; internal set; }

        internal bool IsResumed { get; private set; }

        #endregion

        #region Lifecycle

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        /// <summary>
        /// Hardware back: by default the activity finishes.
        /// </summary>
        public virtual void OnBackPressed()
        {
            Finish();
        }

        internal void PerformCreate()
        {
            OnCreate(null);
        }

        internal void PerformResume()
        {
            if (!IsResumed)
            {
                IsResumed = true;
                OnResume();
            }
        }

        internal void PerformPause()
        {
            if (IsResumed)
            {
                IsResumed = false;
                OnPause();
            }
        }

        internal void PerformDestroy()
        {
            PerformPause();
            OnDestroy();
        }

        internal void PerformActivityResult(int requestCode, Result resultCode, Intent data)
        {
            OnActivityResult(requestCode, resultCode, data);
        }

        #endregion

        #region Methods

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            ActivityThread.StartActivity(this, intent, requestCode);
        }

        /// <summary>
        /// Runs at once on the main thread, otherwise posts to it.
        /// </summary>
        public void RunOnUiThread(Action action)
        {
            if (Application.MainThread.IsCurrent)
            {
                action();
            }
            else
            {
                Application.MainThread.Post(action);
            }
        }

        public void Finish()
        {
            ActivityThread.Finish(this);
        }

        /// <summary>
        /// The text screen has no transition animations, so there is nothing to override.
        /// </summary>
        public void OverridePendingTransition(int enterAnim, int exitAnim)
        {
        }

        #endregion
    }
}
