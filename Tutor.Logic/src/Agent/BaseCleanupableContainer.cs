/*
 * Lets a component register other cleanupable items and clean them all up with one Cleanup call.
 */
using Tutor.Foundation.Interface;
using Tutor.Foundation.Util;

namespace Tutor.Logic.Agent
{
    public abstract class BaseCleanupableContainer : ICleanupable
    {
        private readonly WeakCollection<ICleanupable> _needCleanupList = new WeakCollection<ICleanupable>();

        #region ICleanupable

        public void AddToCleanupList(ICleanupable item)
        {
            _needCleanupList.Add(item);
        }

        public virtual void Cleanup()
        {
            // Only entries in LiveList are cleaned. Clear then empties the list, so a later
            // Cleanup does not revisit earlier registrations.
            foreach (ICleanupable item in _needCleanupList.LiveList)
            {
                item.Cleanup();
            }

            _needCleanupList.Clear();
        }

        #endregion
    }
}
