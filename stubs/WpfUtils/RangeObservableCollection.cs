// Stand-in for the maker's WPF utility library (TelveLix.WpfUtils, not available): an
// ObservableCollection that adds or removes many items with one notice. Not the library itself.
// The notice carries the List of items as its single changed item, as MosaicBuilder and
// AddMosaicDialogViewModel read it.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace TelveLix.WpfUtils
{
    public class RangeObservableCollection<T> : ObservableCollection<T>
    {
        public void AddRange(IEnumerable<T> items)
        {
            CheckReentrancy();
            var list = new List<T>(items);
            foreach (var item in list)
                Items.Add(item);
            RaiseRangeChange(NotifyCollectionChangedAction.Add, list);
        }

        public void RemoveRange(IEnumerable<T> items)
        {
            CheckReentrancy();
            var list = new List<T>();
            foreach (var item in items)
                if (Items.Remove(item))
                    list.Add(item);
            RaiseRangeChange(NotifyCollectionChangedAction.Remove, list);
        }

        private void RaiseRangeChange(NotifyCollectionChangedAction action, List<T> list)
        {
            OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(action, (object)list));
        }
    }
}
