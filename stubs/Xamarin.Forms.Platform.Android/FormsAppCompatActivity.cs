// Stand-in for Xamarin.Forms.Platform.Android.FormsAppCompatActivity: hosts a Forms Application in an activity.

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// Shows the loaded application on the text screen and passes the activity lifecycle on:
    /// first resume SendStart, later resumes SendResume, pause SendSleep; back goes to the main page.
    /// </summary>
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        #region Fields

        private Application _application;
        private bool _started;

        #endregion

        #region Methods

        protected void LoadApplication(Application application)
        {
            _application = application;
            TextScreen.Current.Attach(application);
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (_application == null)
            {
                return;
            }
            if (_started)
            {
                _application.SendResume();
            }
            else
            {
                _started = true;
                _application.SendStart();
            }
        }

        protected override void OnPause()
        {
            _application?.SendSleep();
            base.OnPause();
        }

        protected override void OnDestroy()
        {
            if (_application != null)
            {
                TextScreen.Current.Detach(_application);
            }
            base.OnDestroy();
        }

        /// <summary>
        /// The main page handles back (pops a page); otherwise the activity finishes.
        /// </summary>
        public override void OnBackPressed()
        {
            if (_application?.MainPage?.SendBackButtonPressed() == true)
            {
                return;
            }
            base.OnBackPressed();
        }

        #endregion
    }
}
