/*
 * Gives every page built on it lifecycle hooks that a view model can bind as commands. Parenting,
 * unparenting, appearing and disappearing each run the matching bindable command. A bool property
 * switches the iOS safe-area layout on or off. The page also offers alert helpers that send the
 * user's answer to one of two commands, and a navigation helper that leaves only the root page on
 * the stack before pushing a new page. Every command is run only when it is non-null and its
 * CanExecute(null) returns true, and always with a null parameter.
 */
using System;
using System.Linq;
using System.Windows.Input;
using WildlifeCamera.Helper;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using iOsConfig = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;

namespace WildlifeCamera.Pages
{
    public class BaseContentPage : ContentPage
    {
        /// <summary>
        /// Defaults to true. The change callback writes the value straight into the iOS platform
        /// configuration, so rebinding it at runtime updates the layout.
        /// </summary>
        public static readonly BindableProperty SafeAreaProperty =
            BindableProperty.Create(nameof(SafeArea), typeof(bool), typeof(BaseContentPage),
                true, defaultBindingMode: BindingMode.OneWay,
                propertyChanged: OnSafeAreaChanged);

        public bool SafeArea
        {
            get => (bool)GetValue(SafeAreaProperty);
            set => SetValue(SafeAreaProperty, value);
        }

        /// <summary>
        /// This command and the lifecycle commands below have no default value, so an unbound one
        /// stays null and its hook does nothing.
        /// </summary>
        public static readonly BindableProperty CreateCommandProperty =
            BindableProperty.Create(nameof(CreateCommand), typeof(ICommand), typeof(BaseContentPage));

        public ICommand CreateCommand
        {
            get => (ICommand)GetValue(CreateCommandProperty);
            set => SetValue(CreateCommandProperty, value);
        }

        public static readonly BindableProperty AppearingCommandProperty =
            BindableProperty.Create(nameof(AppearingCommand), typeof(ICommand), typeof(BaseContentPage));

        public ICommand AppearingCommand
        {
            get => (ICommand)GetValue(AppearingCommandProperty);
            set => SetValue(AppearingCommandProperty, value);
        }

        public static readonly BindableProperty DisappearingCommandProperty =
            BindableProperty.Create(nameof(DisappearingCommand), typeof(ICommand), typeof(BaseContentPage));

        public ICommand DisappearingCommand
        {
            get => (ICommand)GetValue(DisappearingCommandProperty);
            set => SetValue(DisappearingCommandProperty, value);
        }

        public static readonly BindableProperty DestroyCommandProperty =
            BindableProperty.Create(nameof(DestroyCommand), typeof(ICommand), typeof(BaseContentPage));

        public ICommand DestroyCommand
        {
            get => (ICommand)GetValue(DestroyCommandProperty);
            set => SetValue(DestroyCommandProperty, value);
        }

        public static readonly BindableProperty CustomBackButtonCommandProperty =
            BindableProperty.Create(nameof(CustomBackButtonCommand), typeof(ICommand), typeof(BaseContentPage));

        public ICommand CustomBackButtonCommand
        {
            get => (ICommand)GetValue(CustomBackButtonCommandProperty);
            set => SetValue(CustomBackButtonCommandProperty, value);
        }

        public BaseContentPage()
        {
            // Bindable properties do not raise propertyChanged for their default value, so this
            // call applies the initial true to iOS by hand.
            OnSafeAreaChanged(this, null, null);
        }

        /// <summary>
        /// Reads the current SafeArea value instead of newValue, so the constructor call with null
        /// arguments still applies a real setting.
        /// </summary>
        private static void OnSafeAreaChanged(BindableObject bindable, object oldValue, object newValue)
        {
            BaseContentPage self = (BaseContentPage)bindable;
            iOsConfig.SetUseSafeArea(self.On<iOS>(), self.SafeArea);
        }

        /// <summary>
        /// Awaits the built-in alert, then runs acceptCommand on accept or cancelCommand on cancel.
        /// Being async void, it returns to the caller before the user answers.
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
        /// Same flow as the overload above, but with a ThrottledCommandAsync accept command. The
        /// command is started through Execute and not awaited here.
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
        /// Runs when the page gains or loses a parent. Non-null means the page was attached
        /// (CreateCommand); null means it was detached (DestroyCommand).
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
            // The base call runs first, so the page's own Appearing event has fired before the
            // bound command runs.
            base.OnAppearing();

            if (AppearingCommand != null && AppearingCommand.CanExecute(null))
                AppearingCommand.Execute(null);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            if (DisappearingCommand != null && DisappearingCommand.CanExecute(null))
                DisappearingCommand.Execute(null);
        }

        /// <summary>
        /// For a stack [A, B, C], pops back to A and pushes the new page, giving [A, page].
        /// </summary>
        public async void ResetRootAndAddNewPage(Page page)
        {
            try
            {
                // The root is captured before popping because this page leaves the stack during
                // PopToRootAsync. The push then goes through the root's navigation.
                var rootPage = Navigation.NavigationStack.ElementAt(0);
                await Navigation.PopToRootAsync();
                await rootPage.Navigation.PushAsync(page);
            }
            catch (Exception)
            {
                // Any failure, such as an empty stack making ElementAt(0) throw, falls back to
                // pushing the page on top of whatever stack this page has.
                await Navigation.PushAsync(page);
            }
        }
    }
}
