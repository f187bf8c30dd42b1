// Stand-in for System.Windows.Interactivity (outside code no registry serves): only the members this project calls.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace System.Windows.Interactivity
{
    public sealed class BehaviorCollection : FreezableCollection<Behavior>
    {
        private readonly List<Behavior> _attached = new List<Behavior>();
        private DependencyObject _associatedObject;

        internal BehaviorCollection()
        {
            ((INotifyCollectionChanged)this).CollectionChanged += (sender, e) => Update();
        }

        internal void Attach(DependencyObject obj)
        {
            _associatedObject = obj;
            Update();
        }

        internal void Detach()
        {
            foreach (var behavior in _attached)
            {
                behavior.Detach();
            }
            _attached.Clear();
            _associatedObject = null;
        }

        private void Update()
        {
            if (_associatedObject == null)
            {
                return;
            }
            foreach (var behavior in _attached.Except(this).ToList())
            {
                behavior.Detach();
                _attached.Remove(behavior);
            }
            foreach (var behavior in this.Except(_attached).ToList())
            {
                _attached.Add(behavior);
                behavior.Attach(_associatedObject);
            }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new BehaviorCollection();
        }
    }
}
