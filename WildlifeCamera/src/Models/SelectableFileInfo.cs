/*
 * Wraps a DbFileInfo record with a selected flag for binding, and bundles three such wrappers into
 * one notifying object. Selection is toggled through SelectFileInfoCommand: executing it with an
 * item flips that item's IsSelected, which raises PropertyChanged. It then raises SelectedEvent
 * carrying the item's Data.Type and its new state. SelectableFileInfoMultiple only stores and
 * announces its three items, and any of them may be null.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using WildlifeCamera.Models.Database;
using Xamarin.Forms;

namespace WildlifeCamera.Models
{
    public class SelectableFileInfo : INotifyPropertyChanged
    {
        #region *** Fields ***
        DbFileInfo _data;
        bool _isSelected;

        #endregion

        #region *** Events ***

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<SelectedItemEventArgs> SelectedEvent;

        #endregion

        #region *** Properties ***

        public DbFileInfo Data 
        {
            get => _data;
            set
            {
                _data = value;
                OnPropertyChanged();
            }
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        public bool IsItemExists => this != null;

        public Command SelectFileInfoCommand
        {
            // A new Command is built on every read, each bound to this instance's SelectFileInfo,
            // so SelectedEvent comes from the object whose command was read.
            get => new Command(SelectFileInfo);  
        }

        /// <summary>
        /// Acts on the command parameter, which need not be this instance. A null parameter does
        /// nothing, and a parameter of another type fails the cast.
        /// </summary>
        private void SelectFileInfo (object selectedItem)
        {
            if (selectedItem != null)
            {
                ((SelectableFileInfo)selectedItem).IsSelected = !((SelectableFileInfo)selectedItem).IsSelected;
                // Example: an unselected item becomes selected, and subscribers receive its
                // Data.Type with true. Executing again sends false. The sender is this instance,
                // not the toggled item.
                SelectedEvent?.Invoke(this, new SelectedItemEventArgs(((SelectableFileInfo)selectedItem).Data.Type, ((SelectableFileInfo)selectedItem).IsSelected ));
            }
        }

        #endregion
        #region *** Private and Protected Methods ***

        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
             PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }

    public class SelectableFileInfoMultiple : INotifyPropertyChanged
    {
        #region *** Fields ***
        SelectableFileInfo _item1;
        SelectableFileInfo _item2;
        SelectableFileInfo _item3;

        #endregion

        #region *** Events ***

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
        #region *** Properties ***

        public SelectableFileInfo Item1
        {
            get => _item1;
            set
            {
                _item1 = value;
                OnPropertyChanged("Item1");
            }
        }
        public SelectableFileInfo Item2
        {
            get => _item2;
            set
            {
                _item2 = value;
                OnPropertyChanged("Item2");
            }
        }
        public SelectableFileInfo Item3
        {
            get => _item3;
            set
            {
                _item3 = value;
                OnPropertyChanged("Item3");
            }
        }

        #endregion

        #region *** Constructors ***
        /// <summary>
        /// Assignment goes through the setters, but no PropertyChanged handler can be attached yet
        /// during construction, so nothing is raised here.
        /// </summary>
        public SelectableFileInfoMultiple(SelectableFileInfo item1, SelectableFileInfo item2, SelectableFileInfo item3)
        {
            Item1 = item1;
            Item2 = item2;
            Item3 = item3;
        }

        #endregion

        #region *** Private and Protected Methods ***

        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
