/*
 * WidthPoint pairs a coordinate with a width value, and StrokeTransform holds a top/left offset
 * with a scale factor.
 */
using System.Windows;




namespace Tutor.Foundation.Stroke

{
    public struct WidthPoint

    {

        public double X;

        public double Y;



        /// <summary>
        /// Builds a new Point on each read, so changing the returned value never changes X or Y
        /// here.
        /// </summary>
        public Point Point

        {

            get { return new Point(this.X, this.Y); }

        }



        public double Width;

    }



    public class StrokeTransform

    {

        public double Top;

        public double Left;

        public double Scale;

    }

}
