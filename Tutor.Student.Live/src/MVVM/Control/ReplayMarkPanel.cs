/*
 * Places each replay marker along the bar at its item's Npt, scaled against the enclosing
 * ReplaySlider's TotalNpt, instead of stacking the markers.
 */
using Tutor.Foundation.Json;
using Tutor.Foundation.Util.Extension;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Tutor.Student.MVVM.Control
{
    /// <summary>
    /// 回看进度条标线容器
    /// </summary>
    public class ReplayMarkPanel : StackPanel
    {
        protected override Size ArrangeOverride(Size arrangeSize)
        {
            var width = arrangeSize.Width;
            // Without an enclosing ReplaySlider there is no total to scale by, so the children
            // stay unarranged.
            var slider = this.FindVisualParent<ReplaySlider>();
            if (slider == null)
            {
                return arrangeSize;
            }

            foreach (var child in this.Children)
            {
                var item = child as ContentPresenter;

                //设置元素对齐方式为左对齐
                item.HorizontalAlignment = HorizontalAlignment.Left;
                var cmd = item.DataContext as ReplayMarkInfoVo;
                // Subtracting 5 centres the 10-wide box on its moment: width 400, Npt 30 and
                // TotalNpt 120 give 100 − 5 = 95, and early marks clamp at 0.
                var x = Math.Max((width * cmd.Npt / slider.TotalNpt) - 5, 0);

                var rect1 = new Rect(x, 0, 10, 10);
                item.Arrange(rect1);
            }
            return arrangeSize;
        }      
    }
}
