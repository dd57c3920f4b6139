using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Plugin.CurrentActivity;
using Rg.Plugins.Popup.Services;
using WildlifeCamera.Droid.Helpers;
using WildlifeCamera.Interfaces.Native;
using WildlifeCamera.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace WildlifeCamera.Droid
{
    /// <summary>
    /// The activity that hosts the Forms app; SplashActivity starts it.
    /// </summary>
    [Activity(Theme = "@style/MainTheme", Icon = "@mipmap/ic_launcher", RoundIcon = "@mipmap/ic_round_launcher")]
    public class MainActivity : FormsAppCompatActivity
    {
        #region Properties

        /// <summary>
        /// The running activity; the Droid helpers reach the UI thread and the picker through it.
        /// </summary>
        public static MainActivity Instance { get; private set; }

        /// <summary>
        /// Set by PicturePickerImplementation, completed in OnActivityResult (request code 1000)
        /// with the chosen picture, or null when the chooser was cancelled.
        /// </summary>
        public TaskCompletionSource<Stream> PickImageTaskCompletionSource { get; set; }

        #endregion

        #region Lifecycle

        /// <summary>
        /// Initialises the plugins and Forms, registers the Droid helpers under their interfaces and
        /// loads the app.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Instance = this;

            CrossCurrentActivity.Current.Init(this, savedInstanceState);
            Rg.Plugins.Popup.Popup.Init(this);
            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);

            DependencyService.Register<IAppInfos, AppInfos>();
            DependencyService.Register<IBluetooth, Bluetooth>();
            DependencyService.Register<IFileSystem, FileSystem>();
            DependencyService.Register<IImageConverter, ImageConverter>();
            DependencyService.Register<ILocalize, Localize>();
            DependencyService.Register<IPicturePicker, PicturePickerImplementation>();
            DependencyService.Register<ISystemFunctions, SystemFunctions>();
            DependencyService.Register<IVideoConverter, VideoConverter>();
            DependencyService.Register<IWifi, Wifi>();

            LoadApplication(new App());
        }

        /// <summary>
        /// Back runs the CustomBackButtonCommand of the top popup or, without popups, of the current
        /// page; a press while that command is throttled is dropped. Where none is set, back closes
        /// the top popup first; without popups it goes to the Forms pages.
        /// </summary>
        public override void OnBackPressed()
        {
            var popups = PopupNavigation.Instance.PopupStack;
            var page = (Xamarin.Forms.Application.Current?.MainPage as NavigationPage)?.CurrentPage;
            var command = popups.Count > 0
                ? (popups[popups.Count - 1] as BasePopupPage)?.CustomBackButtonCommand
                : (page as BaseContentPage)?.CustomBackButtonCommand ?? (page as BaseTabbedPage)?.CustomBackButtonCommand;

            if (command == null)
            {
                Rg.Plugins.Popup.Popup.SendBackPressed(base.OnBackPressed);
            }
            else if (command.CanExecute(null))
            {
                command.Execute(null);
            }
        }

        /// <summary>
        /// Request code 1000 is the picture chooser: its result URI is opened as the picked stream.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (requestCode == 1000)
            {
                if (resultCode == Result.Ok && data?.Data != null)
                {
                    PickImageTaskCompletionSource?.SetResult(ContentResolver.OpenInputStream(data.Data));
                }
                else
                {
                    PickImageTaskCompletionSource?.SetResult(null);
                }
            }
        }

        #endregion
    }
}
