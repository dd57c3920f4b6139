using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using WildlifeCamera.Helper;
using WildlifeCamera.Interfaces.Native;
using WildlifeCamera.Models.Database;
using Xamarin.Forms;

namespace WildlifeCamera.ViewModels.Settings
{
    /// <summary>
    /// The user's information about a camera: image, name and notes. Image and notes are kept in
    /// the app only; the name is also the camera's name and can be changed only while the camera is
    /// connected.
    /// </summary>
    public class SettingsDeviceInfosViewModel : SettingsBaseViewModel
    {
        #region *** Fields ***

        /// <summary>
        /// Edge length the picked image is scaled to (keeping its aspect ratio).
        /// </summary>
        private const float ImageSize = 300;

        private ImageSource _imageSource;
        private bool _isConnected;
        private string _name = "";
        private bool _isNameValid = true;
        private string _notes;
        private string _newImageBase64;

        #endregion

        #region *** Events ***

        public event EventHandler OnNavigateBackToRoot;

        #endregion

        #region *** Constructors ***

        public SettingsDeviceInfosViewModel()
        {
            ImageTapCommand = new ThrottledCommandAsync(PickImageAsync);
            SaveCommand = new Command(async () => await SaveAsync(), () => IsNameValid);
        }

        #endregion

        #region *** Properties ***

        /// <summary>
        /// The stored image of the camera, or the newly picked one until it is saved.
        /// </summary>
        public ImageSource ImageSource
        {
            get => _imageSource;
            set => SetProperty(ref _imageSource, value);
        }

        public bool IsConnected
        {
            get => _isConnected;
            set => SetProperty(ref _isConnected, value);
        }

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value ?? "");
        }

        /// <summary>
        /// Set by the validation view from the name rule; saving is possible only with a valid name.
        /// </summary>
        public bool IsNameValid
        {
            get => _isNameValid;
            set
            {
                if (SetProperty(ref _isNameValid, value))
                {
                    ((Command)SaveCommand).ChangeCanExecute();
                }
            }
        }

        public string Notes
        {
            get => _notes;
            set => SetProperty(ref _notes, value);
        }

        #endregion

        #region *** Commands ***

        public ICommand ImageTapCommand { get; }

        #endregion

        #region *** Private and Protected Methods ***

        /// <summary>
        /// Loads the stored information and checks whether the camera is connected.
        /// </summary>
        protected override async Task CreateAsync()
        {
            ImageSource = new DatabaseDeviceInfoImageSource { DeviceId = DeviceId };
            await base.CreateAsync();
            IsConnected = await RestHelper.Instance.IsConnectedAsync();
        }

        protected override void ReadSettings(DbSettings settings)
        {
            Name = settings.DeviceInfos.Name;
            Notes = settings.DeviceInfos.Notes;
        }

        /// <summary>
        /// Lets the user choose a picture, scales it down and shows it; it is stored on save.
        /// </summary>
        private async Task PickImageAsync()
        {
            try
            {
                Stream stream = await DependencyService.Get<IPicturePicker>().GetImageStreamAsync();
                if (stream == null)
                {
                    // The chooser was cancelled.
                    return;
                }

                byte[] image;
                using (stream)
                using (var ms = new MemoryStream())
                {
                    await stream.CopyToAsync(ms);
                    image = DependencyService.Get<IImageConverter>().ResizeImage(ms.ToArray(), ImageSize, ImageSize);
                }

                _newImageBase64 = Convert.ToBase64String(image);
                ImageSource = ImageSource.FromStream(() => new MemoryStream(image));
            }
            catch (Exception ex)
            {
                RaiseError(ex);
            }
        }

        /// <summary>
        /// Stores name, notes and a newly picked image. A changed name is posted to the connected
        /// camera first; the camera's network takes the new name, so the app then returns to the
        /// start page to connect anew. Otherwise it goes back to the settings list.
        /// </summary>
        protected override async Task SaveAsync()
        {
            try
            {
                bool nameSent = false;
                using (var db = new DatabaseConnector())
                {
                    DbDevice device = await db.GetDeviceByIdAsync(DeviceId);
                    DbDeviceInfos infos = device.Settings.DeviceInfos;
                    if (IsConnected && infos.Name != Name)
                    {
                        infos.Name = Name;
                        await PostSettingsAsync(device.Settings);
                        nameSent = true;
                    }
                    infos.Notes = Notes;
                    if (_newImageBase64 != null)
                    {
                        infos.Image = _newImageBase64;
                    }
                    await db.UpdateSettingsAsync(device.Settings);
                }

                if (nameSent)
                {
                    RaiseOnMainThread(() => OnNavigateBackToRoot?.Invoke(this, EventArgs.Empty));
                }
                else
                {
                    NavigateBackToMainSettings();
                }
            }
            catch (Exception ex)
            {
                RaiseError(ex);
            }
        }

        #endregion
    }
}
