/*
 * Holds one device entry for a bindable list: a required identifier and name, plus display state
 * for text color, background color, icon visibility and the enabled flag. Each display setter
 * stores its value and raises PropertyChanged so bound views refresh. The text color depends on
 * the enabled flag.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;

namespace WildlifeCamera.Models
{
    public class BleListItem : INotifyPropertyChanged
    {
        #region *** Fields ***

        private Color _selectedTextColor;
        private Color _selectedBackgroundColor;
        private bool _isIconVisible;
        private bool _isEnabled;

        #endregion

        #region *** Events ***

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region *** Constructors ***

        /// <summary>
        /// Both strings must be non-null, though empty strings pass. IsEnabled is assigned before
        /// SelectedTextColor because the color setter reads it. With enabled false, textColor is
        /// ignored and the disabled resource color is stored instead.
        /// </summary>
        public BleListItem(string deviceGuid, string name, bool enabled, Color textColor)
        {
            if (deviceGuid == null)
            {
                throw new ArgumentNullException(nameof(deviceGuid), "Device Guid cannot be NULL");
            }

            if (name == null)
            {
                throw new ArgumentNullException(nameof(name), "Device name cannot be NULL");
            }

            DeviceGuid = deviceGuid;
            DeviceName = name;
            IsEnabled = enabled;
            SelectedTextColor = textColor;
        }

        #endregion

        #region *** Properties ***

        public string DeviceGuid { get; set; }

        public string DeviceName { get; set; }

        public Color SelectedTextColor
        {
            get => _selectedTextColor;
            set
            {
                // The check runs only on assignment, so changing IsEnabled later leaves the stored
                // color as it was until the color is set again.
                if (IsEnabled)
                {
                    _selectedTextColor = value;
                }
                else
                {
                    // The lookup or cast fails if the application resources lack this key or it
                    // does not hold a Color.
                    _selectedTextColor = (Color)Application.Current.Resources["ListViewItemTextDisabledColor"];
                }

                OnPropertyChanged();
            }
        }

        public Color SelectedBackgroundColor
        {
            get => _selectedBackgroundColor;
            set
            {
                _selectedBackgroundColor = value;
                OnPropertyChanged();
            }
        }

        public bool IsIconVisible
        {
            get => _isIconVisible;
            set
            {
                _isIconVisible = value;
                OnPropertyChanged();
            }
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            set
            {
                _isEnabled = value;
                OnPropertyChanged();
            }
        }

        #endregion
        #region *** Private and Protected Methods ***

        /// <summary>
        /// CallerMemberName supplies the calling property's name, so setters call this without
        /// arguments. Nothing is raised when no handler is attached.
        /// </summary>
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
