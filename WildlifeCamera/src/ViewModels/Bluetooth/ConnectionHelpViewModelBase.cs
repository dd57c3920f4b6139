/*
 * Provides the help-dialog support shared by the scan and error view models. It holds the tips
 * text, which a subclass picks per platform, and commands that raise the open and close events on
 * the main thread. The IsDialogVisible flag blocks a second open and lets a subclass tell a
 * covering dialog apart from the page being left.
 */
using System;
using System.Windows.Input;
using WildlifeCamera.Helper;
using WildlifeCamera.Resources.Localization;
using Xamarin.Forms;

namespace WildlifeCamera.ViewModels.Bluetooth
{
    /// <summary>
    /// View model part that the connection help dialogs bind: the tips text, the close command and
    /// the visibility flag the dialog sets while it is shown.
    /// </summary>
    public abstract class ConnectionHelpViewModelBase : PairingViewModelBase
    {
        #region *** Fields ***

        private string _connectionHelpDialogTips;

        #endregion

        #region *** Events ***

        public event EventHandler OnOpenConnectionHelpDialog;

        public event EventHandler OnCloseConnectionHelpDialog;

        #endregion

        #region *** Constructors ***

        protected ConnectionHelpViewModelBase()
        {
            OpenConnectionHelpCommand = new ThrottledCommand(() =>
            {
                // Taps are ignored while the dialog is up, so repeated taps do not stack a second
                // dialog.
                if (!IsDialogVisible)
                {
                    RaiseOnMainThread(OnOpenConnectionHelpDialog);
                }
            });
            // Closing has no visibility guard and always raises the event.
            CloseConnectionHelpCommand = new ThrottledCommand(() => RaiseOnMainThread(OnCloseConnectionHelpDialog));
        }

        #endregion

        #region *** Properties ***

        /// <summary>
        /// Subclasses fill this with BluetoothTips or WifiTips; the change notification updates the
        /// bound text.
        /// </summary>
        public string ConnectionHelpDialogTips
        {
            get => _connectionHelpDialogTips;
            set => SetProperty(ref _connectionHelpDialogTips, value);
        }

        /// <summary>
        /// Set by the dialog in its OnAppearing and OnDisappearing.
        /// </summary>
        public bool IsDialogVisible { get; set; }

        #endregion

        #region *** Commands ***

        public ICommand OpenConnectionHelpCommand { get; }

        public ICommand CloseConnectionHelpCommand { get; }

        #endregion

        #region *** Private and Protected Methods ***

        /// <summary>
        /// This is read anew on each access: iOS gets the iOS text, and every other platform gets
        /// the Android text.
        /// </summary>
        protected static string BluetoothTips =>
            Device.RuntimePlatform == Device.iOS ? AppResources.Connection_HelpDialog_Tips_Ble_Ios : AppResources.Connection_HelpDialog_Tips_Ble_Android;

        protected static string WifiTips =>
            Device.RuntimePlatform == Device.iOS ? AppResources.Connection_HelpDialog_Tips_Wifi_Ios : AppResources.Connection_HelpDialog_Tips_Wifi_Android;

        #endregion
    }
}
