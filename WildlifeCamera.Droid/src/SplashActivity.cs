/*
 * Launcher activity that shows the splash theme, sets up the app-rating prompt when created, and
 * on resume starts MainActivity and closes itself.
 */
using System;
using AuditApp.Android;
using Android.App;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Platform.Android;
using WildlifeCamera.Resources.Localization;

namespace WildlifeCamera.Droid
{

    /// <summary>
    /// NoHistory keeps the splash screen out of the back stack, so leaving MainActivity does not
    /// return here.
    /// </summary>
    [Activity(Theme = "@style/MyTheme.Splash", MainLauncher = true, NoHistory = true, Icon = "@mipmap/ic_launcher", RoundIcon = "@mipmap/ic_round_launcher")]

    public class SplashActivity : FormsAppCompatActivity

    {

        protected override void OnCreate(Bundle savedInstanceState)

        {

            base.OnCreate(savedInstanceState);

            InitAppRating();

        }



        protected override void OnResume()

        {

            base.OnResume();

            StartActivity(new Intent(this, typeof(MainActivity)));

            // Passing zero for both animations switches to MainActivity without a transition.
            OverridePendingTransition(0, 0);

            Finish();

        }

        /// <summary>
        /// The empty override ignores Back while the splash screen is shown.
        /// </summary>
        public override void OnBackPressed() { }



        private void InitAppRating()

        {

            // TimeSpan(10, 0, 0, 0) is ten days and TimeSpan(1, 0, 0, 0) is one day. Together with
            // 15 uses, these set when the rating prompt may appear and how long a later reminder
            // waits.
            AndroidPlaystoreAudit.Instance.TimeUntilPrompt = new TimeSpan(10, 0, 0, 0);

            AndroidPlaystoreAudit.Instance.UsesUntilPrompt = 15;

            AndroidPlaystoreAudit.Instance.RemindLaterTimeToWait = new TimeSpan(1, 0, 0, 0);

            AndroidPlaystoreAudit.Instance.IgnoreAppVersions = false;



            AndroidPlaystoreAudit.Instance.Localize(

                AppResources.Android_RatingDialog_Title,

                AppResources.Android_RatingDialog_LaterButton,

                AppResources.Android_RatingDialog_DontRemindButton,

                AppResources.Android_RatingDialog_ReviewButton);

        }

    }



}
