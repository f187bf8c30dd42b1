/*
 * Holds a stroke list that the constructor creates empty, so callers can add strokes without a
 * null check.
 */
using System.Collections.Generic;
using Tutor.Foundation.Proto.TutorProto;

namespace Tutor.Foundation.Data.Engine
{
    public class TutorialStrokeInfo
    {
        public List<TutorialStroke> Strokes { get; set; }

        public TutorialStrokeInfo()
        {
            Strokes = new List<TutorialStroke>();
        }
    }
}
