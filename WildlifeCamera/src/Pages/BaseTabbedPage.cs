using System.Windows.Input;
using Xamarin.Forms;

namespace WildlifeCamera.Pages
{
    /// <summary>
    /// Base tabbed page.
    /// </summary>
    public class BaseTabbedPage : TabbedPage
    {
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="T:WildlifeCamera.Pages.BaseTabbedPage"/> is
        /// in safe area.
        /// </summary>
        /// <value><c>true</c> if safe area; otherwise, <c>false</c>.</value>
        public bool SafeArea
        {
            get { return (bool)GetValue(SafeAreaProperty); }
            set { SetValue(SafeAreaProperty, value); }
        }
        /// <summary>
        /// Defaults to true, so pages lay out inside the iOS safe area unless a screen opts out;
        /// each change is forwarded to the platform setting by OnSafeAreaChanged.
        /// </summary>
        public static readonly BindableProperty SafeAreaProperty = BindableProperty.Create(
            nameof(SafeArea),
            typeof(bool),
            typeof(BaseTabbedPage),
            true,
            BindingMode.TwoWay,
            propertyChanged: OnSafeAreaChanged);

        /// <summary>
        /// Gets or sets the create command.
        /// </summary>
        /// <value>The create command.</value>
        public ICommand CreateCommand
        {
            get { return (ICommand)GetValue(CreateCommandProperty); }
            set { SetValue(CreateCommandProperty, value); }
        }
        public static readonly BindableProperty CreateCommandProperty =
            BindableProperty.Create(
                nameof(CreateCommand),
                typeof(ICommand),
                typeof(BaseTabbedPage),
                null,
                BindingMode.TwoWay);

        /// <summary>
        /// Gets or sets the appearing command.
        /// </summary>
        /// <value>The appearing command.</value>
        public ICommand AppearingCommand
        {
            get { return (ICommand)GetValue(AppearingCommandProperty); }
            set { SetValue(AppearingCommandProperty, value); }
        }
        public static readonly BindableProperty AppearingCommandProperty =
            BindableProperty.Create(
                nameof(AppearingCommand),
                typeof(ICommand),
                typeof(BaseTabbedPage),
                null,
                BindingMode.TwoWay);

        /// <summary>
        /// Gets or sets the disappearing command.
        /// </summary>
        /// <value>The disappearing command.</value>
        public ICommand DisappearingCommand
        {
            get { return (ICommand)GetValue(DisappearingCommandProperty); }
            set { SetValue(DisappearingCommandProperty, value); }
        }
        public static readonly BindableProperty DisappearingCommandProperty =
            BindableProperty.Create(
                nameof(DisappearingCommand),
                typeof(ICommand),
                typeof(BaseTabbedPage),
                null,
                BindingMode.TwoWay);

        /// <summary>
        /// Gets or sets the destroy command.
        /// </summary>
        /// <value>The destroy command.</value>
        public ICommand DestroyCommand
        {
            get { return (ICommand)GetValue(DestroyCommandProperty); }
            set { SetValue(DestroyCommandProperty, value); }
        }
        public static readonly BindableProperty DestroyCommandProperty =
            BindableProperty.Create(
                nameof(DestroyCommand),
                typeof(ICommand),
                typeof(BaseTabbedPage),
                null,
                BindingMode.TwoWay);

        /// <summary>
        /// Gets or sets the custom back button command.
        /// </summary>
        /// <value>The custom back button command.</value>
        public ICommand CustomBackButtonCommand
        {
            get { return (ICommand)GetValue(CustomBackButtonCommandProperty); }
            set { SetValue(CustomBackButtonCommandProperty, value); }
        }

        /// <summary>
        /// MainActivity executes this command when the phone's back button is pressed.
        /// </summary>
        public static readonly BindableProperty CustomBackButtonCommandProperty =
            BindableProperty.Create(
                nameof(CustomBackButtonCommand),
                typeof(ICommand),
                typeof(BaseTabbedPage),
                null,
                BindingMode.TwoWay);

        /// <summary>
        /// Gets or sets the current page changed command.
        /// </summary>
        /// <value>The current page changed command.</value>
        public ICommand CurrentPageChangedCommand
        {
            get { return (ICommand)GetValue(CurrentPageChangedCommandProperty); }
            set { SetValue(CurrentPageChangedCommandProperty, value); }
        }

        public static readonly BindableProperty CurrentPageChangedCommandProperty =
            BindableProperty.Create(
                nameof(CurrentPageChangedCommand),
                typeof(ICommand),
                typeof(BaseTabbedPage),
                null,
                BindingMode.TwoWay);

        public BaseTabbedPage()
        {
            // Bindable property defaults do not raise propertyChanged, so the default SafeArea of
            // true would never reach the iOS platform setting without this explicit call at
            // construction.
            OnSafeAreaChanged(this, null, null);
        }

        /// <summary>
        /// Shared change handler that pushes SafeArea into the iOS-specific UseSafeArea setting;
        /// the old and new values are ignored and the current property value is read instead, which
        /// is why the constructor can pass nulls.
        /// </summary>
        static void OnSafeAreaChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var page = (BaseTabbedPage)bindable;
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(page.On<Xamarin.Forms.PlatformConfiguration.iOS>(), page.SafeArea);

        }

        /// <summary>
        /// Getting a parent is treated as creation and losing it as destruction, so a page that is
        /// removed and re-added runs both commands again on each cycle.
        /// </summary>
        protected override void OnParentSet()
        {
            // The base call runs first so the parent link is fully set before either command
            // executes.
            base.OnParentSet();
            if (Parent != null)
            {
                // Every command is optional: a null command, or one whose CanExecute returns
                // false, is skipped without error, and all of them are invoked with a null
                // parameter.
                if (CreateCommand != null && CreateCommand.CanExecute(null))
                    CreateCommand.Execute(null);
            }
            else
            {
                if (DestroyCommand != null && DestroyCommand.CanExecute(null))
                    DestroyCommand.Execute(null);
            }
        }

        /// <summary>
        /// Runs on every appearance, not only the first, so a bound command should tolerate being
        /// repeated.
        /// </summary>
        protected override void OnAppearing()
        {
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
        /// The command receives no argument; a handler that needs the newly selected tab must read
        /// CurrentPage from the page itself.
        /// </summary>
        protected override void OnCurrentPageChanged()
        {
            base.OnCurrentPageChanged();
            if (CurrentPageChangedCommand != null && CurrentPageChangedCommand.CanExecute(null))
                CurrentPageChangedCommand.Execute(null);
        }
    }
}
