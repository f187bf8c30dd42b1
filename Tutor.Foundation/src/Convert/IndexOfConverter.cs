/*
 * Shows the 1-based position of a data item inside an ItemsControl, looking it up through the
 * control's item container generator.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Tutor.Foundation.Convert
{
    public class IndexOfConverter : OneWayMultiValueConverterBase
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var items = values[0] as ItemsControl;
            if(items == null)
            {
                return Binding.DoNothing;
            }
            // The second value is passed to ContainerFromItem, so it must be the data item itself.
            var index = values[1];

            var itemContainer = items.ItemContainerGenerator.ContainerFromItem(index) as DependencyObject;
            // No container exists while the item is not generated, e.g. virtualized off screen, so
            // the binding keeps its current text.
            if(itemContainer == null)
            {
                return Binding.DoNothing;
            }
            var itemIndex = items.ItemContainerGenerator.IndexFromContainer(itemContainer);

            // Container index 0 shows as "1".
            return (itemIndex + 1).ToString();
        }
    }
}
