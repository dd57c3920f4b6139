using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using WildlifeCamera.Helper;
using WildlifeCamera.Models;

namespace WildlifeCamera.ViewModels
{
    /// <summary>
    /// Start screen: the stored cameras, or the hint to add the first one.
    /// </summary>
    public class StartViewModel : BaseViewModel
    {
        #region *** Fields ***

        private bool _isStartAddFirstPage;
        private bool _isStartAddPage;

        #endregion

        #region *** Events ***

        public event EventHandler OnNavigateAppInfoPage;
        public event EventHandler OnNavigateWizardPage;
        public event EventHandler<StartDeviceEventArgs> OnNavigateDevicePage;

        #endregion

        #region *** Properties ***

        /// <summary>
        /// Shown while no camera is stored.
        /// </summary>
        public bool IsStartAddFirstPage
        {
            get => _isStartAddFirstPage;
            set => SetProperty(ref _isStartAddFirstPage, value);
        }

        /// <summary>
        /// Shown while at least one camera is stored.
        /// </summary>
        public bool IsStartAddPage
        {
            get => _isStartAddPage;
            set => SetProperty(ref _isStartAddPage, value);
        }

        public RangeObservableCollection<StartDevice> DevicesCollection { get; } = new RangeObservableCollection<StartDevice>();

        public ICommand AppearingCommand { get; }
        public ICommand OpenAppInfoPageCommand { get; }
        public ICommand OpenWizardPageCommand { get; }

        /// <summary>
        /// Executed with the tapped StartDevice.
        /// </summary>
        public ICommand OpenDevicePageCommand { get; }

        #endregion

        #region *** Constructors ***

        public StartViewModel()
        {
            AppearingCommand = new ThrottledCommandAsync(LoadDevicesAsync);
            OpenAppInfoPageCommand = new ThrottledCommand(() => RaiseOnMainThread(() => OnNavigateAppInfoPage?.Invoke(this, EventArgs.Empty)));
            OpenWizardPageCommand = new ThrottledCommand(() => RaiseOnMainThread(() => OnNavigateWizardPage?.Invoke(this, EventArgs.Empty)));
            OpenDevicePageCommand = new ThrottledCommand(async device => await OpenDevicePageAsync((StartDevice)device));
        }

        #endregion

        #region *** Private and Protected Methods ***

        /// <summary>
        /// Runs on every appearance, so the list follows an added, renamed or deleted camera.
        /// </summary>
        private async Task LoadDevicesAsync()
        {
            try
            {
                using (var db = new DatabaseConnector())
                {
                    var devices = await db.GetDevicesAsync();

                    DevicesCollection.Clear();
                    DevicesCollection.AddRange(devices.Select(d => new StartDevice(d.DeviceMac, d.DeviceGuid, d.Id, d.Settings.DeviceInfos.Name, d.Password, new DatabaseDeviceInfoImageSource { DeviceId = d.Id })));

                    IsStartAddFirstPage = devices.Count == 0;
                    IsStartAddPage = devices.Count > 0;
                }
            }
            catch (Exception ex)
            {
                RaiseError(ex, ErrorCodes.General);
            }
        }

        /// <summary>
        /// A camera that answers the ping with its MAC is reached over its WiFi and opens at once;
        /// any other goes through the reconnect flow, which needs its MAC, name, GUID and password.
        /// </summary>
        private async Task OpenDevicePageAsync(StartDevice device)
        {
            RestHelper.Instance.NeededMacAddress = RestHelper.Instance.ConvertMacAddressFromByteToString(device.DeviceMac);

            var args = await RestHelper.Instance.IsConnectedAsync()
                ? new StartDeviceEventArgs(device.Id)
                : new StartDeviceEventArgs(device.Id, true, device.DeviceMac, device.Name, device.DeviceGuid, device.Password);

            RaiseOnMainThread(() => OnNavigateDevicePage?.Invoke(this, args));
        }

        #endregion
    }
}
