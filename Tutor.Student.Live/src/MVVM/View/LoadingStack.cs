/*
 * The loading notices of a room page, one per token, shown one at a time in the page's loading
 * container: the notice of the highest priority (the latest of equal ones) is on screen; when it
 * is removed the next one comes back, and when none is left the container is cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Tutor.UI.Control;

namespace Tutor.Student.MVVM.View
{
    public class LoadingStack
    {
        private readonly Func<Panel> _container;
        private readonly List<Entry> _entries = new List<Entry>();

        public LoadingStack(Func<Panel> container)
        {
            _container = container;
        }

        /// <summary>
        /// A second notice with the same token replaces the first.
        /// </summary>
        public void AddLoading(TutorLoadingStyle style, string content, object token, int priority)
        {
            _entries.RemoveAll(e => e.Token == token);
            _entries.Add(new Entry { Style = style, Content = content, Token = token, Priority = priority });
            Refresh();
        }

        public void RemoveLoading(object token)
        {
            if (_entries.RemoveAll(e => e.Token == token) > 0)
            {
                Refresh();
            }
        }

        public void Clear()
        {
            _entries.Clear();
            Refresh();
        }

        private void Refresh()
        {
            var container = _container();
            if (container == null)
            {
                return;
            }

            // OrderBy is stable, so of equal priorities the one added last is shown.
            var top = _entries.OrderBy(e => e.Priority).LastOrDefault();
            if (top == null)
            {
                TutorLoading.Hide(container);
                return;
            }
            TutorLoading.Show(container, top.Style, top.Content);
        }

        private class Entry
        {
            public TutorLoadingStyle Style;
            public string Content;
            public object Token;
            public int Priority;
        }
    }
}
