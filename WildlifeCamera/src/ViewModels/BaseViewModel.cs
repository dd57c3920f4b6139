using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Refit;
using WildlifeCamera.Helper;
using WildlifeCamera.Models;
using WildlifeCamera.Resources.Localization;
using Xamarin.Forms;

namespace WildlifeCamera.ViewModels
{
    /// <summary>
    /// Shared part of the view models in this namespace: change notification, the error event
    /// every page shows as an alert, and the tokens that end a page's REST calls when the page goes
    /// away or the camera does not answer in time.
    /// </summary>
    public abstract class BaseViewModel : INotifyPropertyChanged
    {
        #region *** Constants ***

        /// <summary>
        /// A REST call gives up after this time and reports ErrorCodes.Timeout.
        /// </summary>
        protected const int RestTimeoutInMs = 20000;

        /// <summary>
        /// The camera's hardware optimisations can keep it busy for up to 2 minutes (text of the
        /// waiting dialog), so waiting for it ends a little later.
        /// </summary>
        protected const int BusyTimeoutInMs = 150000;

        /// <summary>
        /// Upload and flashing of a firmware image take longer than a plain REST call.
        /// </summary>
        private const int UploadTimeoutInMs = 120000;

        /// <summary>
        /// Pause between two /files/busy requests while the camera is busy.
        /// </summary>
        private const int BusyPollIntervalInMs = 1000;

        #endregion

        #region *** Fields ***

        private CancellationTokenSource _pageTokenSource = new CancellationTokenSource();
        private bool _isPageGone;

        #endregion

        #region *** Events ***

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<CustomErrorEventArgs> OnErrorEvent;

        #endregion

        #region *** Private and Protected Methods ***

        /// <summary>
        /// Stores the value and raises PropertyChanged; returns false when nothing changed.
        /// </summary>
        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;

            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The page handlers navigate and show dialogs, so every page event is raised on the main
        /// thread.
        /// </summary>
        protected static void RaiseOnMainThread(Action raise)
        {
            Device.BeginInvokeOnMainThread(raise);
        }

        /// <summary>
        /// A token for REST calls: cancelled after timeoutInMs or as soon as the page goes away
        /// (CancelJobs).
        /// </summary>
        protected CancellationToken NewJobToken(int timeoutInMs = RestTimeoutInMs)
        {
            var tokenSource = CancellationTokenSource.CreateLinkedTokenSource(_pageTokenSource.Token);
            tokenSource.CancelAfter(timeoutInMs);
            return tokenSource.Token;
        }

        /// <summary>
        /// The page went away: its running jobs end and report nothing; jobs started later get a new
        /// token.
        /// </summary>
        protected void CancelJobs()
        {
            _isPageGone = true;
            _pageTokenSource.Cancel();
            _pageTokenSource = new CancellationTokenSource();
        }

        /// <summary>
        /// The page is shown again, so failed jobs are reported again.
        /// </summary>
        protected void ResumeJobs()
        {
            _isPageGone = false;
        }

        /// <summary>
        /// Raises OnErrorEvent on the main thread, with errorCode or the code that fits the
        /// exception. A job cancelled because its page went away reports nothing.
        /// </summary>
        protected void RaiseError(Exception ex, ErrorCodes? errorCode = null)
        {
            if (ex is OperationCanceledException && _isPageGone)
                return;

            var code = errorCode ?? (ex is OperationCanceledException ? ErrorCodes.Timeout
                : ex is ApiException || ex is HttpRequestException ? ErrorCodes.Rest
                : ex is IOException || ex is UnauthorizedAccessException ? ErrorCodes.SaveToGallery
                : ErrorCodes.General);

            RaiseOnMainThread(() => OnErrorEvent?.Invoke(this, new CustomErrorEventArgs(ex, code)));
        }

        /// <summary>
        /// Returns once /files/busy says the camera is idle, which it must be before files are
        /// downloaded or deleted.
        /// </summary>
        protected static async Task WaitWhileBusyAsync(CancellationToken cancellationToken)
        {
            while ((await RestHelper.Instance.GetBusy(cancellationToken)).Busy)
                await Task.Delay(BusyPollIntervalInMs, cancellationToken);
        }

        /// <summary>
        /// Uploads the shipped WiFi firmware with the screen kept on, then runs done on the main
        /// thread; the camera restarts its WiFi. Leaving the page cancels the upload.
        /// </summary>
        protected async Task UploadShippedWifiFirmwareAsync(Action done)
        {
            SystemFunctionsHelper.SetWakeLock(true);
            try
            {
                await FirmwareUpdateHelper.Instance.UploadShippedWifiFirmwareAsync(NewJobToken(UploadTimeoutInMs));
                RaiseOnMainThread(done);
            }
            catch (Exception ex)
            {
                RaiseError(ex);
            }
            finally
            {
                SystemFunctionsHelper.SetWakeLock(false);
            }
        }

        /// <summary>
        /// The camera reports storage sizes in MB; from 1 GB on they are shown in GB, e.g. "14.5 GB".
        /// </summary>
        protected static string FormatStorageSize(int sizeInMb)
        {
            return sizeInMb >= 1024
                ? $"{sizeInMb / 1024.0:0.0} {AppResources.Overview_Storage_Gb}"
                : $"{sizeInMb} {AppResources.Overview_Storage_Mb}";
        }

        #endregion
    }
}
