/* A behavior that sets itself up while its element is loaded and cleans up when the element unloads or the behavior is detached. */
using System;
using System.Windows;
using System.Windows.Interactivity;

namespace Tutor.UI.Behavior
{
    /// <summary>
    /// Subclasses put their work in OnSetup and OnCleanup, and _isSetup makes the two alternate, so
    /// repeated Loaded or Unloaded events never call either twice in a row. Attaching to an already
    /// loaded element sets up at once. After the first cleanup, AllowReload set to false stops
    /// later loads from setting up again.
    /// </summary>
    public abstract class SafeBehavior<T> : Behavior<T> where T : FrameworkElement
    {
        private bool _isSetup;
        /// <summary>
        /// Set by the first cleanup and never cleared, so it only records that a cleanup has
        /// happened.
        /// </summary>
        private bool _isCleanedUp;

        /// <summary>
        /// Whether a load after an unload sets the behavior up again.
        /// </summary>
        public bool AllowReload { get; set; } = true;

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Loaded += OnAssociatedObjectLoaded;
            AssociatedObject.Unloaded += OnAssociatedObjectUnloaded;
            if (AssociatedObject.IsLoaded)
            {
                // Loaded has already fired for such an element, so without this call nothing would
                // set up until it reloads.
                Setup();
            }
        }

        protected override void OnDetaching()
        {
            // Does nothing if setup never ran or cleanup already did.
            Cleanup();
            AssociatedObject.Loaded -= OnAssociatedObjectLoaded;
            AssociatedObject.Unloaded -= OnAssociatedObjectUnloaded;
            base.OnDetaching();
        }

        protected virtual void OnSetup()
        {
        }

        protected virtual void OnCleanup()
        {
        }

        private void OnAssociatedObjectLoaded(object sender, RoutedEventArgs e)
        {
            if (_isCleanedUp && !AllowReload)
            {
                return;
            }
            Setup();
        }

        private void OnAssociatedObjectUnloaded(object sender, RoutedEventArgs e)
        {
            Cleanup();
        }

        private void Setup()
        {
            if (_isSetup)
            {
                return;
            }
            _isSetup = true;
            OnSetup();
        }

        private void Cleanup()
        {
            if (!_isSetup)
            {
                return;
            }
            _isSetup = false;
            _isCleanedUp = true;
            OnCleanup();
        }
    }
}
