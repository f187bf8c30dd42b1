/*
 * Holds class instances through weak references, so being in this collection does not keep them
 * alive. Everything lives in one list, and the private UnsafeLiveList iterator is the shared path:
 * it yields each item still reachable, disposes references whose targets are gone and compacts the
 * list in place. It trims the list's tail only after running to the end. LiveList, LiveCount,
 * Purge, CopyTo and the enumerators drive that iterator to completion. CompleteList, DeadCount and
 * the WithoutPurge members read targets without changing the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Tutor.Foundation.Util
{
    public sealed class WeakCollection<T> : IWeakCollection<T> where T : class
    {
        /// <summary>
        /// Weak references in insertion order. The list keeps entries with collected targets until
        /// a purging member runs.
        /// </summary>
        private List<WeakReference<T>> _list;

        public WeakCollection()
        {
            _list = new List<WeakReference<T>>();
        }

        /// <summary>
        /// Gets the live list.
        /// </summary>
        /// <value>The live list.</value>
        public IEnumerable<T> LiveList
        {
            get
            {
                // Copying into a new list runs the iterator to its end, so the compaction always
                // finishes. The caller gets a snapshot that later purges cannot change.
                List<T> ret = new List<T>(_list.Count);
                ret.AddRange(UnsafeLiveList);
                return ret;
            }
        }

        /// <summary>
        /// Gets the complete list.
        /// </summary>
        /// <value>The complete list.</value>
        public IEnumerable<T> CompleteList
        {
            get
            {
                // Yields one entry per stored reference, with null for each collected target, and
                // leaves the list untouched.
                return from x in _list select x.Target;
            }
        }

        /// <summary>
        /// Gets the live list without purge.
        /// </summary>
        /// <value>The live list without purge.</value>
        public IEnumerable<T> LiveListWithoutPurge
        {
            get
            {
                return from x in CompleteList
                       where x != null
                       select x;
            }
        }

        /// <summary>
        /// Gets the complete count.
        /// </summary>
        /// <value>The complete count.</value>
        public int CompleteCount
        {
            get
            {
                // The count includes dead references that have not been purged yet.
                return _list.Count;
            }
        }

        /// <summary>
        /// Gets the dead count.
        /// </summary>
        /// <value>The dead count.</value>
        public int DeadCount
        {
            get
            {
                // Counts collected entries without purging. The garbage collector can change this
                // value between calls.
                return (from x in CompleteList where x == null select x).Count();
            }
        }

        /// <summary>
        /// Gets the live count.
        /// </summary>
        /// <value>The live count.</value>
        public int LiveCount
        {
            get
            {
                // Count() enumerates fully, so reading LiveCount also purges.
                return UnsafeLiveList.Count();
            }
        }

        /// <summary>
        /// Gets the live count without purge.
        /// </summary>
        /// <value>The live count without purge.</value>
        public int LiveCountWithoutPurge
        {
            get
            {
                return (from x in CompleteList where x != null select x).Count();
            }
        }

        #region ICollection<T> Members

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>The count.</value>
        int ICollection<T>.Count
        {
            get
            {
                // Because this is the purging live count, dead entries are never included.
                return LiveCount;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is read only.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is read only; otherwise, <c>false</c>.
        /// </value>
        bool ICollection<T>.IsReadOnly
        {
            get
            {
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Gets the unsafe live list.
        /// </summary>
        /// <value>The unsafe live list.</value>
        private IEnumerable<T> UnsafeLiveList
        {
            get
            {
                // live is the next slot to fill with a surviving reference and never passes i. For
                // example, with [A, dead, B, dead]: A stays in slot 0, the first dead entry is
                // disposed, B moves to slot 1, the second dead entry is disposed, and
                // RemoveRange(2, 2) leaves [A, B].
                int live = 0;
                for (int i = 0; i != _list.Count; ++i)
                {
                    var weakReference = _list[i];
                    T item = weakReference.Target;

                    if (item != null)
                    {
                        // The item is yielded before its reference is moved, so this slot is
                        // compacted when the caller asks for the next item.
                        yield return item;
                        if (i != live)
                        {
                            _list[live] = _list[i];
                        }
                        ++live;
                    }
                    else
                    {
                        weakReference.Dispose();
                    }
                }
                // Runs only after the loop ends and drops every slot past the last survivor.
                _list.RemoveRange(live, _list.Count - live);
            }
        }

        /// <summary>
        /// Adds the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void Add(T item)
        {
            // Each call adds a new entry, so the same item can be stored more than once.
            _list.Add(new WeakReference<T>(item));
        }

        /// <summary>
        /// Removes the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        public bool Remove(T item)
        {
            // Matches by reference identity, because == on a class-constrained T compares
            // references. Only the first match is removed. An item whose target was collected
            // cannot be found.
            for (int i = 0; i != _list.Count; ++i)
            {
                WeakReference<T> weakReference = _list[i];
                if (weakReference.Target == item)
                {
                    _list.RemoveAt(i);
                    weakReference.Dispose();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Purges this instance.
        /// </summary>
        public void Purge()
        {
            // The empty loop exists only to run UnsafeLiveList to its end.
            foreach (var i in UnsafeLiveList)
            {
            }
        }

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {
            // Disposing only clears, so the instance can still be used afterwards.
            Clear();
        }

        #region ICollection<T> Members

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear()
        {
            // Each reference is disposed before the list is emptied.
            foreach (var item in _list)
            {
                item.Dispose();
            }
            _list.Clear();
        }

        /// <summary>
        /// Determines whether [contains] [the specified item].
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>
        /// 	<c>true</c> if [contains] [the specified item]; otherwise, <c>false</c>.
        /// </returns>
        bool ICollection<T>.Contains(T item)
        {
            // Uses T's default equality comparer, unlike the reference comparison in Remove, and
            // reads targets without purging.
            return LiveListWithoutPurge.Contains(item);
        }

        /// <summary>
        /// Copies to.
        /// </summary>
        /// <param name="array">The array.</param>
        /// <param name="arrayIndex">Index of the array.</param>
        void ICollection<T>.CopyTo(T[] array, int arrayIndex)
        {
            // Purges first and then copies the live items, so the array needs room only for the
            // live count, starting at arrayIndex.
            List<T> ret = new List<T>(_list.Count);
            ret.AddRange(UnsafeLiveList);
            ret.CopyTo(array, arrayIndex);
        }

        #endregion

        #region IEnumerable<T> Members

        /// <summary>
        /// Gets the enumerator.
        /// </summary>
        /// <returns></returns>
        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            // Enumerates a snapshot, so adding or removing items during the loop does not disturb
            // it.
            return LiveList.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Gets the enumerator.
        /// </summary>
        /// <returns></returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((IEnumerable < T >)this).GetEnumerator();
        }

        #endregion
    }
}
