/*
 * Pairs a stroke callback with its action type and an index.
 */
#nullable enable
using System;

namespace Tutor.Foundation.Stroke
{
    public class StrokeAciton
    {
        public Action? StrokeAction { get; set; }
        public StrokeActionType Type { get; set; }
        public int Index { get; set; }
    }
}
