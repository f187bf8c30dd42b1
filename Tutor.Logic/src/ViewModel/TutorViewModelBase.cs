/*
 * Base view model that gives every Tutor view model Reset and Cleanup and cleans up registered
 * helper objects, such as login agents, along with itself. Cleanup sets Broken first, and room
 * view models check that flag to stop sending messages.
 */
using GalaSoft.MvvmLight;
using Tutor.Foundation.Interface;
using Tutor.Foundation.Util;

namespace Tutor.Logic.ViewModel
{
    public interface GaldaVanViewModelBase : IResettable, ICleanupable
    {
    }
    

    // base VM class for Tutor, with Reset/Cleanup functionality
    public class TutorViewModelBase : ViewModelBase, GaldaVanViewModelBase
    {
        /// <summary>
        /// Holds the registered objects in a WeakCollection; Cleanup calls Cleanup on those in its
        /// LiveList and then empties it.
        /// </summary>
        private readonly WeakCollection<ICleanupable> _needCleanupList = new WeakCollection<ICleanupable>();

        protected bool Broken
        {
            get; private set;
        }

        // default noop
        public virtual void Reset()
        {
        }

        public void AddToCleanupList(ICleanupable cleanupable)
        {
            _needCleanupList.Add(cleanupable);
        }

        public override void Cleanup()
        {
            Broken = true;
            foreach (var c in _needCleanupList.LiveList)
            {
                c.Cleanup();
            }
            _needCleanupList.Clear();
            base.Cleanup();
        }
    }

    /// <summary>
    /// Generic form that also keeps a data model fixed at construction.
    /// </summary>
    public class TutorViewModelBase<T> : TutorViewModelBase, IDataModelProvider<T>
    {
        public T DataModel { get; }

        public TutorViewModelBase(IDataModelProvider<T> provider)
        {
            this.DataModel = provider.DataModel;
        }

        public TutorViewModelBase(T dataModel)
        {
            this.DataModel = dataModel;
        }
    }
}
