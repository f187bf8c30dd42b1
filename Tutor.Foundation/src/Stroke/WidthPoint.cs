/*
 * A stroke sample with position and width; Point uses only X and Y.
 */
using System.Windows;

namespace Tutor.Foundation.Stroke
{
    public struct WidthPoint
    {
        public double X;
        public double Y;
        public double Width;

        public Point Point
        {
            get
            {
                return new Point(X, Y);
            }
        }
    }
}
