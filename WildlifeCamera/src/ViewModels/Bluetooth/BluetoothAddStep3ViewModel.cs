/*
 * Backs the password page of the add wizard. It holds the chosen Plugin.BLE device for display,
 * the typed password and the mask toggle. Next is enabled only while the password has exactly
 * PasswordLength characters, and that check runs again on each real change of Password. Next
 * raises NextClickedHandler on the main thread.
 */
using System;
using System.Windows.Input;
using Plugin.BLE.Abstractions.Contracts;
using WildlifeCamera.Helper;
using Xamarin.Forms;

namespace WildlifeCamera.ViewModels.Bluetooth
{
    /// <summary>
    /// Password page of the add wizard: the camera's WiFi password has exactly 8 characters.
    /// </summary>
    public class BluetoothAddStep3ViewModel : PairingViewModelBase
    {
        #region *** Fields ***

        public const int PasswordLength = 8;

        private IDevice _selectedDevice;
        private string _password = string.Empty;
        private bool _isPasswordVisible = true;

        #endregion

        #region *** Events ***

        public event EventHandler NextClickedHandler;

        #endregion

        #region *** Constructors ***

        public BluetoothAddStep3ViewModel()
        {
            // A null password gives a null length, which never equals 8. For example, "abcd1234"
            // enables Next, while seven or nine characters disable it.
            NextPageCommand = new Command(() => RaiseOnMainThread(NextClickedHandler), () => Password?.Length == PasswordLength);
            TogglePassword = new ThrottledCommand(() => IsPasswordVisible = !IsPasswordVisible);
        }

        #endregion

        #region *** Properties ***

        public IDevice SelectedDevice
        {
            get => _selectedDevice;
            set
            {
                _selectedDevice = value;
                OnPropertyChanged();
                // SelectedDeviceName is derived from SelectedDevice, so it is announced too;
                // otherwise the bound name would keep its old value.
                OnPropertyChanged(nameof(SelectedDeviceName));
            }
        }

        public string SelectedDeviceName => SelectedDevice?.Name;

        public string Password
        {
            get => _password;
            set
            {
                // ChangeCanExecute runs only when SetProperty reports that the value actually
                // changed.
                if (SetProperty(ref _password, value))
                {
                    NextPageCommand.ChangeCanExecute();
                }
            }
        }

        /// <summary>
        /// Bound to Entry.IsPassword: true masks the password.
        /// </summary>
        public bool IsPasswordVisible
        {
            get => _isPasswordVisible;
            set => SetProperty(ref _isPasswordVisible, value);
        }

        #endregion

        #region *** Commands ***

        public Command NextPageCommand { get; }

        public ICommand TogglePassword { get; }

        #endregion
    }
}
