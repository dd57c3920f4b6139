using System;
using System.Threading.Tasks;
using WildlifeCamera.Helper;
using WildlifeCamera.Models;
using Xamarin.Forms;

namespace WildlifeCamera.ViewModels.Bluetooth
{
    /// <summary>
    /// Common part of the pages that run the BLE connect sequence (add wizard step 4, reconnect
    /// step 1): starts it once when the page first appears, shows the timer's progress and hands
    /// the result to the page. The button cancels the running sequence.
    /// </summary>
    public abstract class BleConnectViewModelBase : PairingViewModelBase
    {
        #region *** Fields ***

        protected readonly BleConnectHelper ConnectHelper = new BleConnectHelper();

        private bool _isStarted;
        private double _progressValue;

        #endregion

        #region *** Events ***

        public event EventHandler CancelClickedHandler;

        public event EventHandler<ResultEventArgs> ResultPageEvent;

        #endregion

        #region *** Constructors ***

        protected BleConnectViewModelBase()
        {
            CancelClickedCommand = new Command(() =>
            {
                ConnectHelper.Cancel();
                RaiseOnMainThread(CancelClickedHandler);
            }, () => ConnectHelper.IsRunning);
        }

        #endregion

        #region *** Properties ***

        public string Password { get; set; }

        /// <summary>
        /// 0 to 100.
        /// </summary>
        public double ProgressValue
        {
            get => _progressValue;
            set => SetProperty(ref _progressValue, value);
        }

        #endregion

        #region *** Commands ***

        public Command CancelClickedCommand { get; }

        #endregion

        #region *** Private and Protected Methods ***

        /// <summary>
        /// Runs the connect sequence of the page with the given progress.
        /// </summary>
        protected abstract Task<ResultEventArgs> ConnectAsync(IProgress<double> progress);

        /// <summary>
        /// Runs only on the first appearance: the page appears again when a result page is popped.
        /// </summary>
        protected override async void OnAppearing()
        {
            if (_isStarted)
            {
                return;
            }

            _isStarted = true;
            var connectTask = ConnectAsync(new Progress<double>(value => ProgressValue = value));
            CancelClickedCommand.ChangeCanExecute();
            var result = await connectTask;
            CancelClickedCommand.ChangeCanExecute();

            // A cancelled run belongs to a page the user has already left.
            if (result.ResultCodeInternal != ErrorCodesInternal.TaskCanceled)
            {
                RaiseOnMainThread(ResultPageEvent, result);
            }
        }

        protected override void OnDisappearing()
        {
            ConnectHelper.Cancel();
        }

        protected override void OnBackButton()
        {
            ConnectHelper.Cancel();
            base.OnBackButton();
        }

        #endregion
    }
}
