/*
 * Remembers where a chat list was scrolled (per key, -1 for the page's own list), so that after
 * its size changes the list can be put back: at the bottom if it was at the bottom, otherwise at
 * the same distance from the top or, when asked, from the end.
 */
using System;
using System.Collections.Generic;

namespace Tutor.Student.MVVM.View
{
    public class VerticalOffsetContainer
    {
        private readonly Dictionary<int, Saved> _offsets = new Dictionary<int, Saved>();

        public void SaveOffset(int key, double verticalOffset, double viewportHeight, double extentHeight)
        {
            _offsets[key] = new Saved { Offset = verticalOffset, Viewport = viewportHeight, Extent = extentHeight };
        }

        // The flag keeps the distance from the end (items came in above) instead of from the top.
        public double GetOffset(int key, double viewportHeight, double extentHeight, bool keepDistanceToEnd = true)
        {
            var max = Math.Max(0, extentHeight - viewportHeight);
            Saved saved;
            if (!_offsets.TryGetValue(key, out saved) || saved.Offset + saved.Viewport >= saved.Extent - 0.0001)
            {
                return max;
            }

            var offset = keepDistanceToEnd ? extentHeight - (saved.Extent - saved.Offset) : saved.Offset;
            return Math.Min(max, Math.Max(0, offset));
        }

        private class Saved
        {
            public double Offset;
            public double Viewport;
            public double Extent;
        }
    }
}
