/*
 * A thread-safe set: adds and removes may run while other threads enumerate a snapshot of it.
 */
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Tutor.Foundation.Util
{
    public class ConcurrentHashSet<T> : IEnumerable<T>
    {
        private readonly ConcurrentDictionary<T, byte> _items = new ConcurrentDictionary<T, byte>();

        public bool Add(T item)
        {
            return _items.TryAdd(item, 0);
        }

        public bool Remove(T item)
        {
            return _items.TryRemove(item, out _);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _items.Keys.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
