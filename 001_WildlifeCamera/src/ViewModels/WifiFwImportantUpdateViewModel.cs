using System;
using System.Threading.Tasks;
using System.Windows.Input;
using WildlifeCamera.Helper;
using Xamarin.Forms;

namespace WildlifeCamera.ViewModels
{
    /// <summary>
    /// Uploads the shipped WiFi firmware to a camera whose firmware needs it (DeviceViewModel has
    /// already set the camera's MAC in RestHelper). The camera restarts its WiFi afterwards, so the
    /// app goes back to the start page.
    /// </summary>
    public class WifiFwImportantUpdateViewModel : BaseViewModel
    {
        #region *** Constants ***

        /// <summary>
        /// Upload and flashing of the image take longer than a plain REST call.
        /// </summary>
        private const int UploadTimeoutInMs = 120000;

        #endregion

        #region *** Events ***

        public event EventHandler<EventArgs> OnNavigateBackToRoot;

        #endregion

        #region *** Properties ***

        public ICommand CreateCommand { get; }
        public ICommand DisappearingCommand { get; }
        public ICommand UpdateWifiFirmwareCommand { get; }

        #endregion

        #region *** Constructors ***

        public WifiFwImportantUpdateViewModel()
        {
            CreateCommand = new Command(ResumeJobs);
            DisappearingCommand = new Command(CancelJobs);
            UpdateWifiFirmwareCommand = new ThrottledCommandAsync(UpdateWifiFirmwareAsync);
        }

        #endregion

        #region *** Private and Protected Methods ***

        /// <summary>
        /// The screen stays on during the upload; leaving the page cancels it.
        /// </summary>
        private async Task UpdateWifiFirmwareAsync()
        {
            SystemFunctionsHelper.SetWakeLock(true);
            try
            {
                await FirmwareUpdateHelper.Instance.UploadShippedWifiFirmwareAsync(NewJobToken(UploadTimeoutInMs));
                RaiseOnMainThread(() => OnNavigateBackToRoot?.Invoke(this, EventArgs.Empty));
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

        #endregion
    }
}
