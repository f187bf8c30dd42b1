/*
 * Maps keys to values held through weak references, so the dictionary keeps its keys alive but not
 * its values. All state is one inner Dictionary. The private UnsafeLiveKeys iterator walks a copy
 * of its keys, yields those whose values are still reachable, and disposes and removes the rest as
 * it goes. Count, Keys, Values and enumeration go through that iterator and so purge. The indexer,
 * ContainsKey, Contains and Remove work on the raw entries and still see keys whose values were
 * collected.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Tutor.Foundation.Util
{
    public class WeakDictionary<TKey, TValue> : IDictionary<TKey, TValue> where TValue : class
    {
        /// <summary>
        /// Gets or sets the <see cref="TValue"/> with the specified key.
        /// </summary>
        /// <value></value>
        public TValue this[TKey key]
        {
            get
            {
                // An unknown key throws KeyNotFoundException. A key whose reference has a null
                // Target returns null.
                return _innerDictionary[key].Target;
            }

            set
            {
                // Replaces any existing entry for the key with a fresh weak reference.
                _innerDictionary[key] = new WeakReference<TValue>(value);
            }
        }

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>The count.</value>
        public int Count
        {
            get
            {
                // Reading Count purges dead entries as a side effect, so it can shrink the
                // dictionary.
                return LiveCount;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is read only.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is read only; otherwise, <c>false</c>.
        /// </value>
        public bool IsReadOnly
        {
            get
            {
                return _innerDictionary.IsReadOnly;
            }
        }

        /// <summary>
        /// Gets the keys.
        /// </summary>
        /// <value>The keys.</value>
        public ICollection<TKey> Keys
        {
            get
            {
                // Copying into a list runs UnsafeLiveKeys to completion, which purges every dead
                // entry, and returns a snapshot.
                var ret = new List<TKey>(_innerDictionary.Count);
                ret.AddRange(UnsafeLiveKeys);
                return ret;
            }
        }

        /// <summary>
        /// Gets the values.
        /// </summary>
        /// <value>The values.</value>
        public ICollection<TValue> Values
        {
            get
            {
                // Keys purges first, and then each value is read from that key's reference.
                var keys = Keys;
                var values = new List<TValue>(keys.Count);
                foreach (var key in keys)
                {
                    values.Add(_innerDictionary[key].Target);
                }
                return values;
            }
        }

        /// <summary>
        /// Adds the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void Add(KeyValuePair<TKey, TValue> item)
        {
            // Dictionary.Add throws ArgumentException when the key already exists, even if its
            // value has been collected.
            _innerDictionary.Add(item.Key, new WeakReference<TValue>(item.Value));
        }

        /// <summary>
        /// Adds the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public void Add(TKey key, TValue value)
        {
            _innerDictionary.Add(key, new WeakReference<TValue>(value));
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear()
        {
            _innerDictionary.Clear();
        }

        /// <summary>
        /// Determines whether [contains] [the specified item].
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>
        /// 	<c>true</c> if [contains] [the specified item]; otherwise, <c>false</c>.
        /// </returns>
        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            // Only the key is checked; the pair's value is not compared. A key whose value was
            // collected still counts as present.
            return _innerDictionary.ContainsKey(item.Key);
        }

        /// <summary>
        /// Determines whether the specified key contains key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>
        /// 	<c>true</c> if the specified key contains key; otherwise, <c>false</c>.
        /// </returns>
        public bool ContainsKey(TKey key)
        {
            // Also true for keys whose values were collected but not yet purged.
            return _innerDictionary.ContainsKey(key);
        }

        /// <summary>
        /// Copies to.
        /// </summary>
        /// <param name="array">The array.</param>
        /// <param name="arrayIndex">Index of the array.</param>
        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            // Every call throws NotSupportedException.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gets the enumerator.
        /// </summary>
        /// <returns></returns>
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            // Pairs are built from live keys only. Each value is read again from its weak
            // reference when its pair is yielded.
            var keys = UnsafeLiveKeys;
            foreach (var key in keys)
            {
                yield return new KeyValuePair<TKey, TValue>(key, _innerDictionary[key].Target);
            }
        }

        /// <summary>
        /// Removes the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns></returns>
        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            // Removes by key alone, whatever value the pair holds.
            return _innerDictionary.Remove(item.Key);
        }

        /// <summary>
        /// Removes the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public bool Remove(TKey key)
        {
            return _innerDictionary.Remove(key);
        }

        /// <summary>
        /// Tries the get value.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public bool TryGetValue(TKey key, out TValue value)
        {
            WeakReference<TValue> reference;
            // A missing key leaves reference null, which is then treated like a collected value.
            _innerDictionary.TryGetValue(key, out reference);
            // temp holds the target so the null check works on one read. A missing key and a
            // collected value both return false with value set to null.
            TValue temp = reference == null ? default(TValue) : reference.Target;
            if (temp != null)
            {
                value = reference.Target;
                return value != null;
            }
            else
            {
                value = default(TValue);
                return false;
            }
        }

        /// <summary>
        /// Gets the enumerator.
        /// </summary>
        /// <returns></returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Gets the live count.
        /// </summary>
        /// <value>The live count.</value>
        private int LiveCount
        {
            get
            {
                // Counting enumerates every live key, so it purges while it counts.
                return UnsafeLiveKeys.Count();
            }
        }

        /// <summary>
        /// Gets the unsafe live keys.
        /// </summary>
        /// <value>The unsafe live keys.</value>
        private IEnumerable<TKey> UnsafeLiveKeys
        {
            get
            {
                // ToList copies the keys first, because removing entries from a Dictionary while
                // enumerating its own Keys would throw.
                var keys = _innerDictionary.Keys.ToList();
                foreach (var key in keys)
                {
                    var reference = _innerDictionary[key];
                    if (reference.Target != null)
                    {
                        yield return key;
                    }
                    else
                    {
                        // Dead entries are disposed and removed as soon as they are found. If
                        // enumeration stops early, the dictionary is left consistent but only
                        // partly purged.
                        reference.Dispose();
                        _innerDictionary.Remove(key);
                    }
                }
            }
        }

        // fields
        private IDictionary<TKey, WeakReference<TValue>> _innerDictionary = new Dictionary<TKey, WeakReference<TValue>>();
    }
}
