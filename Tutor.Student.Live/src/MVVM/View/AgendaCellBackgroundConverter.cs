/*
 * Gives items-control rows alternating backgrounds. It finds the realized container for the bound
 * item and picks one of two brushes based on whether the container's index is even or odd. If the
 * control or container is missing, the binding is left unchanged.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;

using Tutor.Foundation.Convert;

namespace Tutor.Student.MVVM.View
{
	public class AgendaCellBackgroundConverter : OneWayMultiValueConverterBase
	{
		#region IValueConverter
		public override Object Convert(Object[] values, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			var listBox = values[0] as ItemsControl;
			var item = values[1];

			var container = listBox?.ItemContainerGenerator.ContainerFromItem(item);
			if (container == null)
			{
				return System.Windows.Data.Binding.DoNothing;
			}

			// Containers at indexes 0, 2 and 4 get the first brush, and 1, 3 and 5 get the second.
			// A new brush is built on every call.
			if (listBox.ItemContainerGenerator.IndexFromContainer(container) % 2 == 0)
			{
				return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#f8f8f8"));
			}
			else
			{
				return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffffff"));
			}
		}

		#endregion
	}
}
