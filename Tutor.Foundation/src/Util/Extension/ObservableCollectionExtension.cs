/* Sorting an ObservableCollection in place: items are moved, so bound views follow. */
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Tutor.Foundation.Util.Extension
{
    /// <summary>
    /// Call on the UI thread when the collection is bound, since each Move raises its own change
    /// notification.
    /// </summary>
    public static class ObservableCollectionExtension
    {
        public static void Sort<T>(this ObservableCollection<T> collection) where T : IComparable
        {
            // OrderBy uses the items' IComparable through the default comparer, and it is a stable
            // sort, so items that compare equal keep their current order.
            var sorted = collection.OrderBy(x => x).ToList();
            for (var i = 0; i < sorted.Count; i++)
            {
                var oldIndex = collection.IndexOf(sorted[i]);
                if (oldIndex != i)
                {
                    // Trace with [3,1,2], sorted [1,2,3]: at i=0, 1 is at 1 and moves to 0, giving
                    // [1,3,2]; at i=1, 2 is at 2 and moves to 1, giving [1,2,3]; at i=2, 3 is
                    // already in place.
                    collection.Move(oldIndex, i);
                }
            }
        }
    }
}
