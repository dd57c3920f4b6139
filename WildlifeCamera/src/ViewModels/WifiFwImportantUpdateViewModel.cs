using System;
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
            UpdateWifiFirmwareCommand = new ThrottledCommandAsync(() => UploadShippedWifiFirmwareAsync(() => OnNavigateBackToRoot?.Invoke(this, EventArgs.Empty)));
        }

        #endregion
    }
}
