/*
 * Maps the page lifecycle and back button onto overridable hooks. Each command calls a virtual
 * method that does nothing by default, so a subclass overrides only the hooks it needs. Helpers
 * post event calls to the main thread.
 */
using System;
using System.Windows.Input;
using WildlifeCamera.Helper;
using Xamarin.Forms;

namespace WildlifeCamera.ViewModels.Bluetooth
{
    /// <summary>
    /// Common part of the pairing, WiFi and reconnect view models: the page lifecycle commands and
    /// the back button.
    /// </summary>
    public abstract class PairingViewModelBase : BaseViewModel
    {
        #region *** Events ***

        public event EventHandler BackButtonClickedHandler;

        #endregion

        #region *** Constructors ***

        protected PairingViewModelBase()
        {
            // Subclasses override OnAppearing and OnDisappearing as async void, so the command
            // returns before their work finishes.
            CreateCommand = new Command(OnCreate);
            AppearingCommand = new Command(OnAppearing);
            DisappearingCommand = new Command(OnDisappearing);
            BackButtonCommand = new ThrottledCommand(OnBackButton);
        }

        #endregion

        #region *** Commands ***

        public ICommand CreateCommand { get; }

        public ICommand AppearingCommand { get; }

        public ICommand DisappearingCommand { get; }

        public ICommand BackButtonCommand { get; }

        #endregion

        #region *** Private and Protected Methods ***

        protected virtual void OnCreate()
        {
        }

        protected virtual void OnAppearing()
        {
        }

        protected virtual void OnDisappearing()
        {
        }

        protected virtual void OnBackButton()
        {
            // An override that skips this base call must raise its own navigation event.
            RaiseOnMainThread(BackButtonClickedHandler);
        }

        /// <summary>
        /// Page handlers navigate, so page events are raised on the main thread.
        /// </summary>
        protected void RaiseOnMainThread(EventHandler handler)
        {
            // The delegate is captured at the time of the call. If it is null, nothing runs, and
            // subscribers added before the main thread picks up the call are not included.
            Device.BeginInvokeOnMainThread(() => handler?.Invoke(this, EventArgs.Empty));
        }

        protected void RaiseOnMainThread<T>(EventHandler<T> handler, T args)
        {
            Device.BeginInvokeOnMainThread(() => handler?.Invoke(this, args));
        }

        #endregion
    }
}
