/*
 * An ObservableCollection that subscribes to PropertyChanged on each inserted item implementing
 * INotifyPropertyChanged, unsubscribes on removal or clear, and republishes item changes through
 * ItemPropertyChanged. While DeferChanges is set, both item property notices and collection change
 * notices go to that object instead of being raised. FireCollectionChanged sends a Reset notice
 * through the same path.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Pritelio.Atlanta.Extensions;

namespace Pritelio.Atlanta.MVVM
{
    public class ExtendedObservableCollection<T> : ObservableCollection<T>
    {
        public event PropertyChangedEventHandler ItemPropertyChanged;

        public IDeferListChangedEvents DeferChanges { get; set; }

        public ExtendedObservableCollection(IEnumerable<T> items = null)
        {
            if (items != null)
            {
                // Add runs InsertItem, so items passed to the constructor are subscribed too.
                items.ForEach(Add);
            }
        }

        private void StartForwardingPropertyChangedEvents(T item)
        {
            if (item is INotifyPropertyChanged)
            {
                (item as INotifyPropertyChanged).PropertyChanged += OnItemPropertyChanged;
            }
        }

        private void StopForwardingPropertyChangedEvents(T item)
        {
            if (item is INotifyPropertyChanged)
            {
                (item as INotifyPropertyChanged).PropertyChanged -= OnItemPropertyChanged;
            }
        }

        public virtual void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (DeferChanges != null)
            {
                DeferChanges.DeferItemPropertyChanged(e);
            }
            else
            {
                ItemPropertyChanged.Raise(sender, e);
            }
        }

        protected override void RemoveItem(int index)
        {
            // The item is read here, while it is still in the list, because base.RemoveItem takes
            // it out.
            StopForwardingPropertyChangedEvents(this[index]);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            // Every item is unsubscribed before base.ClearItems empties the list, since the Reset
            // it raises does not list the removed items.
            this.ForEach(StopForwardingPropertyChangedEvents);
            base.ClearItems();
        }

        public void RemoveAll(Func<T, bool> remove)
        {
            // The matches are copied with ToList first, because removing items while enumerating
            // the collection itself would throw.
            var itemsToRemove = this.Where(remove).ToList();
            foreach (var item in itemsToRemove)
            {
                Remove(item);
            }
        }

        protected override void InsertItem(int index, T item)
        {
            StartForwardingPropertyChangedEvents(item);
            base.InsertItem(index, item);
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (DeferChanges != null)
            {
                // The deferring object receives no event args, so it only learns that the
                // collection changed and not how.
                DeferChanges.DeferCollectionChanged();
            }
            else
            {
                base.OnCollectionChanged(e);
            }
        }

        public void FireCollectionChanged()
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
