/*
 * Feeds the info screen with the version text, a crash-reporting switch kept in the application
 * properties, and the visibility of a scroll button. The version text is built only when
 * CreateCommand runs, and the button simply mirrors the value passed to ScrollCurrentViewCommand.
 */
using System.Windows.Input;
using WildlifeCamera.Interfaces.Native;
using WildlifeCamera.Resources.Localization;
using Xamarin.Forms;

namespace WildlifeCamera.ViewModels
{
    /// <summary>
    /// Info screen: app version, crash reporting switch and the licences.
    /// </summary>
    public class AppInfoViewModel : BaseViewModel
    {
        #region *** Fields ***

        private string _appVersion;
        private bool _isScrollBtnVisible;

        #endregion

        #region *** Properties ***

        public string AppVersion
        {
            get => _appVersion;
            set => SetProperty(ref _appVersion, value);
        }

        /// <summary>
        /// Kept in the application properties under App.CrashReportEnabled; on by default.
        /// </summary>
        public bool IsToggledCrashReporting
        {
            // A missing key reads as true, so reporting stays on until it is switched off. A
            // stored value that is not a bool would make the cast throw.
            get => !Application.Current.Properties.TryGetValue(App.CrashReportEnabled, out object value) || (bool)value;
            set
            {
                // Returns early when the value is unchanged, so nothing is saved and no change is
                // raised.
                if (value == IsToggledCrashReporting)
                    return;

                Application.Current.Properties[App.CrashReportEnabled] = value;
                // The save is not awaited. The value is already in Properties, so the getter
                // returns it at once.
                Application.Current.SavePropertiesAsync();
                OnPropertyChanged();
            }
        }

        public bool IsScrollBtnVisible
        {
            get => _isScrollBtnVisible;
            set => SetProperty(ref _isScrollBtnVisible, value);
        }

        public ICommand CreateCommand { get; }

        /// <summary>
        /// ScrollHelper passes whether the view can still scroll down.
        /// </summary>
        public Command ScrollCurrentViewCommand { get; }

        #endregion

        #region *** Constructors ***

        public AppInfoViewModel()
        {
            // The version is read from the platform through DependencyService each time the
            // command runs, and shown after the localized label.
            CreateCommand = new Command(() => AppVersion = $"{AppResources.Info_Version_Nr} {DependencyService.Get<IAppInfos>().AppVersion}");
            ScrollCurrentViewCommand = new Command<bool>(canScroll => IsScrollBtnVisible = canScroll);
        }

        #endregion
    }
}
