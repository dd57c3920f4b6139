using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using WildlifeCamera.Helper;
using WildlifeCamera.Models.Database;
using Xamarin.Forms;

namespace WildlifeCamera.ViewModels.Settings
{
    /// <summary>
    /// Common part of the settings view models: the page lifecycle commands, the scroll button and
    /// the load/save cycle of one camera's settings (load from the database; on save post the full
    /// settings to the camera, then store them and go back to the settings list).
    /// </summary>
    public abstract class SettingsBaseViewModel : BaseViewModel
    {
        #region *** Fields ***

        private bool _isScrollBtnVisible;

        #endregion

        #region *** Events ***

        public event EventHandler OnNavigateBackToMainSettings;

        #endregion

        #region *** Constructors ***

        protected SettingsBaseViewModel()
        {
            CreateCommand = new ThrottledCommandAsync(CreateAsync);
            DisappearingCommand = new Command(CancelJobs);
            SaveCommand = new ThrottledCommandAsync(SaveAsync);
            ScrollCurrentViewCommand = new Command<bool>(visible => IsScrollBtnVisible = visible);
        }

        #endregion

        #region *** Properties ***

        /// <summary>
        /// Id of the DbDevice whose settings are shown; set by the page after construction.
        /// </summary>
        public int DeviceId { get; set; }

        public bool IsScrollBtnVisible
        {
            get => _isScrollBtnVisible;
            set => SetProperty(ref _isScrollBtnVisible, value);
        }

        #endregion

        #region *** Commands ***

        public ICommand CreateCommand { get; }

        public ICommand DisappearingCommand { get; }

        public ICommand SaveCommand { get; protected set; }

        /// <summary>
        /// ScrollHelper.ScrolledCommand is typed Command and passes whether the view can still
        /// scroll down.
        /// </summary>
        public Command<bool> ScrollCurrentViewCommand { get; }

        #endregion

        #region *** Private and Protected Methods ***

        /// <summary>
        /// Loads the stored settings of the device into the view model.
        /// </summary>
        protected virtual async Task CreateAsync()
        {
            ResumeJobs();

            try
            {
                using (var db = new DatabaseConnector())
                {
                    DbDevice device = await db.GetDeviceByIdAsync(DeviceId);
                    ReadSettings(device.Settings);
                }
            }
            catch (Exception ex)
            {
                RaiseError(ex);
            }
        }

        /// <summary>
        /// Writes the view model into the stored settings and posts them to the camera; only once
        /// the camera took them they are stored, so the database keeps the camera's state.
        /// </summary>
        protected virtual async Task SaveAsync()
        {
            try
            {
                using (var db = new DatabaseConnector())
                {
                    DbDevice device = await db.GetDeviceByIdAsync(DeviceId);
                    WriteSettings(device.Settings);
                    await PostSettingsAsync(device.Settings);
                    await db.UpdateSettingsAsync(device.Settings);
                }

                NavigateBackToMainSettings();
            }
            catch (Exception ex)
            {
                RaiseError(ex);
            }
        }

        /// <summary>
        /// Copies the stored settings into the bound properties.
        /// </summary>
        protected virtual void ReadSettings(DbSettings settings)
        {
        }

        /// <summary>
        /// Copies the bound properties into the stored settings.
        /// </summary>
        protected virtual void WriteSettings(DbSettings settings)
        {
        }

        /// <summary>
        /// The camera takes only the full settings object.
        /// </summary>
        protected Task PostSettingsAsync(DbSettings settings)
        {
            return RestHelper.Instance.PostSettingsAsync(RestDbConverter.ConvertDbSettingsToRestSettings(settings), NewJobToken());
        }

        protected void NavigateBackToMainSettings()
        {
            RaiseOnMainThread(() => OnNavigateBackToMainSettings?.Invoke(this, EventArgs.Empty));
        }

        /// <summary>
        /// The EnumDisplayName texts of an enum's members in declaration order, so a list index is
        /// the member's position.
        /// </summary>
        protected static List<string> GetDisplayNames<T>() where T : Enum
        {
            return Enum.GetValues(typeof(T)).Cast<Enum>().Select(x => x.GetEnumDisplayName()).ToList();
        }

        #endregion
    }
}
