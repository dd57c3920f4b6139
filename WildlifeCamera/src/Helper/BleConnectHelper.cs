using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.Exceptions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using WildlifeCamera.Models;
using WildlifeCamera.Models.Result;
using Timer = System.Timers.Timer;

namespace WildlifeCamera.Helper
{
    /// <summary>
    /// The BLE connect sequence of the pairing and reconnect pages: location permission, connect,
    /// service, password write and read-back, enable-WiFi write. Each run is bounded by a progress
    /// timer and can be cancelled; every outcome is a ResultEventArgs with its ErrorCodes value and
    /// ErrorCodesInternal code. One instance serves one page and one run at a time.
    /// </summary>
    public class BleConnectHelper
    {
        #region *** Fields ***

        /// <summary>
        /// Duration of the BLE connect sequence's timer.
        /// </summary>
        public const int ConnectTimeoutInMs = 30000;

        private const int TimerIntervalInMs = 250;

        private CancellationTokenSource _cancellationTokenSource;
        private bool _isCanceled;

        #endregion

        #region *** Properties ***

        public bool IsRunning { get; private set; }

        #endregion

        #region *** Public Methods ***

        /// <summary>
        /// Connects a device found by the scan and opens its WiFi with the password.
        /// </summary>
        public Task<ResultEventArgs> ConnectAndEnableWifiAsync(IDevice device, string password, IProgress<double> progress)
        {
            return ConnectAsync(async token =>
            {
                await BleHelper.Instance.GetBleAdapter().StopScanningForDevicesAsync();
                await BleHelper.Instance.GetBleAdapter().ConnectToDeviceAsync(device, new ConnectParameters(), token);
                return device;
            }, password, progress);
        }

        /// <summary>
        /// Connects a stored camera again by its GUID and opens its WiFi with the stored password.
        /// </summary>
        public Task<ResultEventArgs> ConnectAndEnableWifiAsync(Guid deviceGuid, string password, IProgress<double> progress)
        {
            return ConnectAsync(token => BleHelper.Instance.GetBleAdapter().ConnectToKnownDeviceAsync(deviceGuid, new ConnectParameters(), token), password, progress);
        }

        /// <summary>
        /// Runs work while a timer reports progress from 0 to 100 over durationInMs. The timer
        /// running out ends the work with (Timeout, TimerFinished), Cancel with (Timeout,
        /// TaskCanceled), another cancellation with (Timeout, TaskCanceledException) and any other
        /// exception with (General, GeneralError).
        /// </summary>
        public async Task<ResultEventArgs> RunWithTimerAsync(Func<CancellationToken, Task<ResultEventArgs>> work, int durationInMs, IProgress<double> progress)
        {
            var cancellationTokenSource = _cancellationTokenSource = new CancellationTokenSource();
            var timerFinished = false;
            var started = DateTime.Now;
            _isCanceled = false;
            IsRunning = true;

            using (var timer = new Timer(TimerIntervalInMs))
            {
                timer.Elapsed += (sender, e) =>
                {
                    var percent = Math.Min(100, (DateTime.Now - started).TotalMilliseconds * 100 / durationInMs);
                    progress?.Report(percent);
                    if (percent >= 100)
                    {
                        timer.Stop();
                        timerFinished = true;
                        cancellationTokenSource.Cancel();
                    }
                };
                timer.Start();
                progress?.Report(0);

                ResultEventArgs result;
                var workTask = work(cancellationTokenSource.Token);
                // Steps that take no token still end the run when the timer or Cancel fires.
                await Task.WhenAny(workTask, Task.Delay(Timeout.Infinite, cancellationTokenSource.Token));
                try
                {
                    result = workTask.IsCompleted ? await workTask : new ResultEventArgs(ErrorCodes.Timeout, ErrorCodesInternal.TaskCanceledException);
                }
                catch (OperationCanceledException)
                {
                    result = new ResultEventArgs(ErrorCodes.Timeout, ErrorCodesInternal.TaskCanceledException);
                }
                catch (Exception)
                {
                    result = new ResultEventArgs(ErrorCodes.General, ErrorCodesInternal.GeneralError);
                }
                timer.Stop();

                if (result.ResultCode != ErrorCodes.ResultOk && timerFinished)
                {
                    result = new ResultEventArgs(ErrorCodes.Timeout, ErrorCodesInternal.TimerFinished);
                }
                else if (result.ResultCode != ErrorCodes.ResultOk && _isCanceled)
                {
                    result = new ResultEventArgs(ErrorCodes.Timeout, ErrorCodesInternal.TaskCanceled);
                }

                IsRunning = false;
                return result;
            }
        }

        /// <summary>
        /// Ends a running sequence; it then returns (Timeout, TaskCanceled).
        /// </summary>
        public void Cancel()
        {
            if (IsRunning)
            {
                _isCanceled = true;
                _cancellationTokenSource.Cancel();
            }
        }

        /// <summary>
        /// Checks the location permission (BLE scans and WiFi joins need it on Android) and asks
        /// for it when it is not granted yet.
        /// </summary>
        public static async Task<bool> HasLocationPermissionAsync()
        {
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);
            if (status != PermissionStatus.Granted)
            {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Location);
                results.TryGetValue(Permission.Location, out status);
            }

            return status == PermissionStatus.Granted;
        }

        /// <summary>
        /// Reads a one-byte characteristic as bool (1 = true); a failed read sets HasException.
        /// </summary>
        public static async Task<BleBoolCharacteristicResult> GetBoolCharacteristicAsync(IService service, Guid characteristicUuid, CancellationToken cancellationToken)
        {
            try
            {
                var characteristic = await service.GetCharacteristicAsync(characteristicUuid);
                var value = await characteristic.ReadAsync(cancellationToken);
                return new BleBoolCharacteristicResult(value.Length > 0 && value[0] == 1, false);
            }
            catch (Exception ex) when (!(ex is OperationCanceledException))
            {
                return new BleBoolCharacteristicResult(false, true);
            }
        }

        /// <summary>
        /// Writes bytes to a characteristic; false when it is missing or the write is refused.
        /// </summary>
        public static async Task<bool> WriteByteCharacteristicAsync(IService service, Guid characteristicUuid, byte[] value, CancellationToken cancellationToken)
        {
            var characteristic = await service.GetCharacteristicAsync(characteristicUuid);
            return characteristic != null && await characteristic.WriteAsync(value, cancellationToken);
        }

        #endregion

        #region *** Private Methods ***

        private Task<ResultEventArgs> ConnectAsync(Func<CancellationToken, Task<IDevice>> connectAsync, string password, IProgress<double> progress)
        {
            return RunWithTimerAsync(async token =>
            {
                if (!await HasLocationPermissionAsync())
                {
                    return new ResultEventArgs(ErrorCodes.Permission, ErrorCodesInternal.Permission);
                }

                IDevice device;
                try
                {
                    device = await connectAsync(token);
                }
                catch (DeviceConnectionException)
                {
                    return new ResultEventArgs(ErrorCodes.General, ErrorCodesInternal.DeviceState);
                }

                return await EnableWifiAsync(device, password, token);
            }, ConnectTimeoutInMs, progress);
        }

        /// <summary>
        /// The steps after the connect; the BLE link is closed again at the end, because the camera
        /// switches BT off once its WiFi is used.
        /// </summary>
        private async Task<ResultEventArgs> EnableWifiAsync(IDevice device, string password, CancellationToken cancellationToken)
        {
            try
            {
                if (device == null)
                {
                    return new ResultEventArgs(ErrorCodes.General, ErrorCodesInternal.DeviceState);
                }

                BleHelper.Instance.ConnectedDevice = new BleDevice(device);
                if (device.State != DeviceState.Connected)
                {
                    return new ResultEventArgs(ErrorCodes.General, ErrorCodesInternal.DeviceState);
                }

                // The BLE name is the SSID of the camera's WiFi.
                if (device.Name == null)
                {
                    return new ResultEventArgs(ErrorCodes.General, ErrorCodesInternal.DeviceNameNull);
                }

                IService service;
                try
                {
                    service = await device.GetServiceAsync(BleConstants.ServiceUuid, cancellationToken);
                }
                catch (Exception ex) when (!(ex is OperationCanceledException))
                {
                    service = null;
                }

                if (service == null)
                {
                    return new ResultEventArgs(ErrorCodes.General, ErrorCodesInternal.GetService_ReadValue);
                }

                if (!await WriteByteCharacteristicAsync(service, BleConstants.SetPasswordCharacteristicUuid, Encoding.ASCII.GetBytes(password), cancellationToken))
                {
                    return new ResultEventArgs(ErrorCodes.Password, ErrorCodesInternal.SetPassword_WriteByteCharacteristic_WriteValue);
                }

                var passwordResult = await GetBoolCharacteristicAsync(service, BleConstants.PasswordResultCharacteristicUuid, cancellationToken);
                if (passwordResult.HasException)
                {
                    return new ResultEventArgs(ErrorCodes.General, ErrorCodesInternal.Password_GetBoolCharacteristic_ReadValue);
                }

                if (!passwordResult.Result)
                {
                    return new ResultEventArgs(ErrorCodes.Password, ErrorCodesInternal.Password_GetBoolCharacteristic_ReadValue);
                }

                if (!await WriteByteCharacteristicAsync(service, BleConstants.EnableWifiCharacteristicUuid, BleConstants.EnableWifiValue, cancellationToken))
                {
                    return new ResultEventArgs(ErrorCodes.WifiActivate, ErrorCodesInternal.EnableWifi_WriteByteCharacteristic_WriteValue);
                }

                return new ResultEventArgs(ErrorCodes.ResultOk, ErrorCodesInternal.Ok);
            }
            finally
            {
                BleHelper.Instance.DisconnectDeviceAsync();
            }
        }

        #endregion
    }
}
