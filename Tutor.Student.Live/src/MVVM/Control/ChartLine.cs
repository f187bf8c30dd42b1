/*
 * Holds the data and styling for one chart line series: its point values, name, line and fill
 * colours, thickness and an entity id.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace Tutor.Student.MVVM.Control
{
    public class ChartLine
    {
        /// <summary>
        /// Defaults to no fill and a one-unit line thickness.
        /// </summary>
        public ChartLine()
        {
            FillColor = Colors.Transparent;

            LineThickness = 1;
        }

        public List<double> PointDataSource { get; set; }

        public string Name { get; set; }

        public Color LineColor { get; set; }

        public Color FillColor { get; set; }

        public Guid EntityId { get; set; }

        public double LineThickness { get; set; }
    }
}
