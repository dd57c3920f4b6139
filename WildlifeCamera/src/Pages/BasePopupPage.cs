/*
 * Gives Rg.Plugins.Popup popup pages the same bindable lifecycle commands, iOS safe-area switch,
 * alert-to-command helpers and root-reset navigation helper. Attach and detach through OnParentSet
 * run the create or destroy command. The appearing and disappearing overrides run their commands
 * after the base handlers. Every command is invoked with a null parameter, and only when it is
 * non-null and CanExecute(null) returns true.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Rg.Plugins.Popup.Pages;
using WildlifeCamera.Helper;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using iOsConfig = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;

namespace WildlifeCamera.Pages
{
    public class BasePopupPage : PopupPage
    {
        /// <summary>
        /// True by default. OnSafeAreaChanged runs on every later change and pushes the new value
        /// into the iOS page configuration.
        /// </summary>
        public static readonly BindableProperty SafeAreaProperty =
            BindableProperty.Create(nameof(SafeArea), typeof(bool), typeof(BasePopupPage),
                true, defaultBindingMode: BindingMode.OneWay,
                propertyChanged: OnSafeAreaChanged);

        public bool SafeArea
        {
            get => (bool)GetValue(SafeAreaProperty);
            set => SetValue(SafeAreaProperty, value);
        }

        /// <summary>
        /// Unbound commands stay null, so the null checks in the lifecycle overrides turn the
        /// matching hook into a no-op.
        /// </summary>
        public static readonly BindableProperty CreateCommandProperty =
            BindableProperty.Create(nameof(CreateCommand), typeof(ICommand), typeof(BasePopupPage));

        public ICommand CreateCommand
        {
            get => (ICommand)GetValue(CreateCommandProperty);
            set => SetValue(CreateCommandProperty, value);
        }

        public static readonly BindableProperty AppearingCommandProperty =
            BindableProperty.Create(nameof(AppearingCommand), typeof(ICommand), typeof(BasePopupPage));

        public ICommand AppearingCommand
        {
            get => (ICommand)GetValue(AppearingCommandProperty);
            set => SetValue(AppearingCommandProperty, value);
        }

        public static readonly BindableProperty DisappearingCommandProperty =
            BindableProperty.Create(nameof(DisappearingCommand), typeof(ICommand), typeof(BasePopupPage));

        public ICommand DisappearingCommand
        {
            get => (ICommand)GetValue(DisappearingCommandProperty);
            set => SetValue(DisappearingCommandProperty, value);
        }

        public static readonly BindableProperty DestroyCommandProperty =
            BindableProperty.Create(nameof(DestroyCommand), typeof(ICommand), typeof(BasePopupPage));

        public ICommand DestroyCommand
        {
            get => (ICommand)GetValue(DestroyCommandProperty);
            set => SetValue(DestroyCommandProperty, value);
        }

        public static readonly BindableProperty CustomBackButtonCommandProperty =
            BindableProperty.Create(nameof(CustomBackButtonCommand), typeof(ICommand), typeof(BasePopupPage));

        public ICommand CustomBackButtonCommand
        {
            get => (ICommand)GetValue(CustomBackButtonCommandProperty);
            set => SetValue(CustomBackButtonCommandProperty, value);
        }

        public BasePopupPage()
        {
            // Needed because the propertyChanged callback is not raised for the default value, so
            // without this call the initial true would never reach iOS.
            OnSafeAreaChanged(this, null, null);
        }

        /// <summary>
        /// Ignores its old and new value arguments and reads SafeArea itself, which lets the
        /// constructor pass nulls.
        /// </summary>
        private static void OnSafeAreaChanged(BindableObject bindable, object oldValue, object newValue)
        {
            BasePopupPage self = (BasePopupPage)bindable;
            iOsConfig.SetUseSafeArea(self.On<iOS>(), self.SafeArea);
        }

        /// <summary>
        /// Fire-and-forget: the caller continues at once, and the chosen command runs only after
        /// the alert closes. Accept maps to true, cancel to false.
        /// </summary>
        public async void DisplayAlert(string title, string message, string accept, string cancel, ThrottledCommand acceptCommand, Command cancelCommand)
        {
            bool answer = await DisplayAlert(title, message, accept, cancel);
            if (answer)
            {
                if (acceptCommand != null && acceptCommand.CanExecute(null))
                    acceptCommand.Execute(null);
            }
            else
            {
                if (cancelCommand != null && cancelCommand.CanExecute(null))
                    cancelCommand.Execute(null);
            }
        }

        /// <summary>
        /// Differs from the overload above only in taking a ThrottledCommandAsync, which is started
        /// with Execute and not awaited.
        /// </summary>
        public async void DisplayAlertAsync(string title, string message, string accept, string cancel, ThrottledCommandAsync acceptCommand, Command cancelCommand)
        {
            bool answer = await DisplayAlert(title, message, accept, cancel);
            if (answer)
            {
                if (acceptCommand != null && acceptCommand.CanExecute(null))
                    acceptCommand.Execute(null);
            }
            else
            {
                if (cancelCommand != null && cancelCommand.CanExecute(null))
                    cancelCommand.Execute(null);
            }
        }

        /// <summary>
        /// A parent being set means the popup was attached and CreateCommand runs. A parent being
        /// cleared means it was removed and DestroyCommand runs.
        /// </summary>
        protected override void OnParentSet()
        {
            base.OnParentSet();

            if (Parent != null)
            {
                if (CreateCommand != null && CreateCommand.CanExecute(null))
                    CreateCommand.Execute(null);
            }
            else
            {
                if (DestroyCommand != null && DestroyCommand.CanExecute(null))
                    DestroyCommand.Execute(null);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (AppearingCommand != null && AppearingCommand.CanExecute(null))
                AppearingCommand.Execute(null);
        }

        /// <summary>
        /// Runs after the base disappearing logic, only when a DisappearingCommand is bound and
        /// allows execution.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            if (DisappearingCommand != null && DisappearingCommand.CanExecute(null))
                DisappearingCommand.Execute(null);
        }

        public async void ResetRootAndAddNewPage(Page page)
        {
            try
            {
                // ElementAt(0) throws when the navigation stack is empty, which sends control to
                // the fallback push below.
                var rootPage = Navigation.NavigationStack.ElementAt(0);
                await Navigation.PopToRootAsync();
                // Uses the root's Navigation captured before the pop, because this popup's own
                // position in the stack may change during PopToRootAsync.
                await rootPage.Navigation.PushAsync(page);
            }
            catch (Exception)
            {
                // Any exception from the lookup, pop or push ends here, and the page is pushed
                // onto this popup's current navigation instead.
                await Navigation.PushAsync(page);
            }
        }
    }
}
