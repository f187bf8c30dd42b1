/*
 * Routed event data carrying one flag, ShowStatistics.
 */
using System;
using System.Windows;

namespace Tutor.Student.MVVM.Control
{
    public class PageButtonClickEventArgs:RoutedEventArgs
    {
        public Boolean ShowStatistics
        {
            get; set;
        }
    }
}
