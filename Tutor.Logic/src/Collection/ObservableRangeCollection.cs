/*
 * Extends ObservableCollection so that a batch of additions or removals raises one Reset
 * collection-changed event instead of one event per item. Each batch method sets the shared
 * _suppressNotification flag, changes the list, clears the flag and then raises Reset itself.
 * ReplaceAll clears silently and then hands the items to AddRange, which raises the only event.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Linq;

namespace Tutor.Logic.Collection
{
    public class ObservableRangeCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// While true, OnCollectionChanged drops collection-changed events; Count and indexer
        /// property-change notifications raised by Add still fire per item.
        /// </summary>
        private bool _suppressNotification;

        public ObservableRangeCollection()
        {
        }

        public ObservableRangeCollection(IEnumerable<T> collection) : base(collection) { }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (e == null) throw new ArgumentNullException("e");
            if (!_suppressNotification)
                base.OnCollectionChanged(e);
        }

        public void AddRange(IEnumerable<T> items)
        {
            // The input is enumerated twice, once by Any and once by the loop, so it must yield
            // the same items each time.
            if (items == null || !items.Any()) return;
            _suppressNotification = true;
            foreach (T t in items)
                Add(t);
            _suppressNotification = false;
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public void RemoveRange(IEnumerable<T> items)
        {
            if (items == null || !items.Any()) return;
            _suppressNotification = true;
            foreach (var item in items)
            {
                // Removes from the inner list, so no per-item event is produced; each item removes
                // only its first equal element, and items that are absent are skipped.
                Items.Remove(item);
            }
            _suppressNotification = false;
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public void RemoveRange(int index, int count)
        {
            // Example: with Count 5, index 1 and count 3, 1+3=4 is within range, so the loop
            // removes at index 1 three times and drops original elements 1, 2 and 3.
            if (index >= Count || index + count > Count) return;
            _suppressNotification = true;
            if (index == 0 && index + count == Count)
            {
                Clear();
            }
            else
            {
                for (int i = count; i > 0; i--)
                {
                    RemoveAt(index);
                }
            }
            _suppressNotification = false;
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }


        public void ReplaceAll(IEnumerable<T> items)
        {
            // items must not be null; an array is used as it is, and any other sequence is copied
            // once so it can be tested for emptiness and then added.
            var list = items as T[] ?? items.ToArray();
            // Empty input clears with events on, so Clear raises the Reset itself.
            if (!list.Any()) { Clear(); return; }
            _suppressNotification = true;
            Clear();
            _suppressNotification = false;
            AddRange(list);
        }
    }
}
