using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using WildlifeCamera.Helper;
using WildlifeCamera.Models.Database;
using WildlifeCamera.ViewModels.Bluetooth;

namespace WildlifeCamera.ViewModels.Wifi
{
    /// <summary>
    /// Last page of the add wizard: stores the paired camera with its settings and storage as the
    /// camera reports them, then returns to the start page.
    /// </summary>
    public class WifiAddStep4OkViewModel : PairingViewModelBase
    {
        #region *** Events ***

        public event EventHandler OnNavigateStartPage;

        #endregion

        #region *** Constructors ***

        public WifiAddStep4OkViewModel()
        {
            SaveNewDeviceCommand = new ThrottledCommandAsync(SaveNewDeviceAsync);
        }

        #endregion

        #region *** Properties ***

        public string DeviceName { get; set; }

        public string Password { get; set; }

        public byte[] MacAddress { get; set; }

        public string DeviceGuid { get; set; }

        #endregion

        #region *** Commands ***

        public ICommand SaveNewDeviceCommand { get; }

        #endregion

        #region *** Private and Protected Methods ***

        /// <summary>
        /// Settings and storage the camera does not deliver keep their defaults. A camera that is
        /// already stored (the MAC is unique) gets its GUID and password updated.
        /// </summary>
        private async Task SaveNewDeviceAsync()
        {
            var dbDevice = new DbDevice { DeviceMac = MacAddress, DeviceGuid = DeviceGuid, Password = Password };
            // DbSettings creates a DbDevice of its own, which must not be stored as a second row.
            var dbSettings = new DbSettings { Device = dbDevice };
            var dbStorage = new DbStorage { Device = dbDevice };
            dbSettings.DeviceInfos.Name = DeviceName;
            dbDevice.Settings = dbSettings;
            dbDevice.Storages = new List<DbStorage> { dbStorage };

            RestHelper.Instance.NeededMacAddress = RestHelper.Instance.ConvertMacAddressFromByteToString(MacAddress);
            try
            {
                var token = NewJobToken();
                RestDbConverter.ConvertRestStorageToDbStorage(await RestHelper.Instance.GetStorageAsync(token), dbStorage);
                RestDbConverter.ConvertRestSettingsToDbSettings(await RestHelper.Instance.GetSettingsAsync(token), dbSettings);
            }
            catch (Exception ex)
            {
                RestHelper.Instance.LogError(ex, nameof(SaveNewDeviceAsync));
            }

            using (var db = new DatabaseConnector())
            {
                var storedDevice = (await db.GetDevicesAsync()).FirstOrDefault(d => d.DeviceMac.SequenceEqual(MacAddress));
                if (storedDevice == null)
                {
                    await db.AddDeviceAsync(dbDevice);
                }
                else
                {
                    storedDevice.DeviceGuid = DeviceGuid;
                    storedDevice.Password = Password;
                    await db.UpdateDeviceAsync(storedDevice);
                }
            }

            RaiseOnMainThread(OnNavigateStartPage);
        }

        #endregion
    }
}
