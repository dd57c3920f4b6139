/*
 * Extends ObservableCollection to add or remove many items with one notification instead of one
 * per item. Items are changed through the inner Items list, which raises no events. Afterwards
 * SendNotifications raises a single Reset, plus Count and "Item[]" changes, so bindings reread the
 * whole list.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace WildlifeCamera.Helper
{
    public class RangeObservableCollection<T> : System.Collections.ObjectModel.ObservableCollection<T>
    {
        public void AddRange(IEnumerable<T> list)
        {
            if (list is null)
                return;

            foreach (var item in list)
                Items.Add(item);

            SendNotifications();
        }

        public void RemoveRange(IEnumerable<T> list)
        {
            if (list is null)
                return;

            // Remove takes out only the first equal occurrence of each item and ignores items that
            // are not present.
            foreach (var item in list)
                Items.Remove(item);

            SendNotifications();
        }

        private void SendNotifications()
        {
            // A Reset is sent even when the input list was empty or nothing was removed. Listeners
            // must reload all items, because the event does not say which ones changed.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));            
        }
    }
}
