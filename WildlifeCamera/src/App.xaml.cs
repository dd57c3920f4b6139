/*
 * Sets up the Xamarin.Forms app: Android keyboard resizing, a NavigationPage rooted at StartPage,
 * and a default crash-report setting written on start.
 */
using Xamarin.Forms;
using WildlifeCamera.Pages;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace WildlifeCamera
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class App : Xamarin.Forms.Application
    {
        /// <summary>
        /// Key into Application.Properties; OnStart stores true only when no value exists, so a
        /// stored false is kept.
        /// </summary>
        public const string CrashReportEnabled = "crashReportEnabled";

        public static int ScreenWidth = 0;
        public static int ScreenHeight = 0;

        public App()
        {
            // With Resize, Android shrinks the window when the soft keyboard opens rather than
            // panning it.
            Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application.UseWindowSoftInputModeAdjust(Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>(), WindowSoftInputModeAdjust.Resize);

            InitializeComponent();

            // NavigationPage gives StartPage a stack for pushing further pages.
            MainPage = new NavigationPage(new StartPage());
        }

        protected override void OnStart()
        {
            // Handle when your app starts
            base.OnStart();
            if (!Current.Properties.ContainsKey(CrashReportEnabled))
            {
                Current.Properties[CrashReportEnabled] = true;
            }
        }
    }
}
