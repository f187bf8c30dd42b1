/*
 * Places a ring marker showing a Unix-millisecond time as local hours and minutes into a panel, or
 * removes all rings from it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Tutor.Foundation.Util;

namespace Tutor.Student.MVVM.Control
{
	/// <summary>
	/// Ring.xaml 的互動邏輯
	/// </summary>
	public partial class Ring : UserControl
	{
        public string Tip { get; set; }
        public Ring(string tip)
        {
            Tip = tip;
            InitializeComponent();
            // The control binds to itself, and Tip is set before InitializeComponent so the
            // bindings read it at load.
            this.DataContext = this;
        }

        public static void Show(Panel container, long time)
        {
			if (container == null)
			{
				throw new ArgumentNullException("RingPlacementTarget is null.");
			}

			var dt = TimeManager.UnixMillisecondToLocalDateTime(time);
            // For example, 9:05 local time is shown as "09:05".
            var ring = new Ring(string.Format("{0:00}:{1:00}", dt.Hour, dt.Minute));
            // Clears every child of the panel, not just earlier rings.
            container.Children.Clear();
            container.Children.Add(ring);
        }

        public static void Hide(Panel container)
        {
			if (container == null) return;
			// Rings are collected first because removing from Children while enumerating it would
			// throw.
			var ringList = new List<Ring>();

			foreach( var child in container.Children )
			{
				if (child is Ring)
					ringList.Add((child as Ring));
			}

			foreach (var ring in ringList)
			{
				ring.Visibility = Visibility.Collapsed;
				container.Children.Remove(ring);
			}

			ringList.Clear();
		}
	}
}
