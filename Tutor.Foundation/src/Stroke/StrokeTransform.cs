/*
 * Holds a stroke's top and left offsets and its scale; all three start at zero.
 */
using Tutor.Foundation.Stroke;

namespace Tutor.Foundation.Stroke
{
    public class StrokeTransform
    {
        public double Top;
  
        public double Left;

        public double Scale;

        public StrokeTransform()
        {

        }
    }

}
