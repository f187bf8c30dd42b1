/*
 * Turns two bound flags into an opacity of 1 only when the first is true and the second false, and
 * 0 otherwise.
 */
using System;
using System.Globalization;
using Tutor.Foundation.Convert;
using Tutor.Foundation.Json;

namespace Tutor.Student.MVVM.Control
{
	public class ScoreOpacityConverter : OneWayMultiValueConverterBase
	{
		public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// Both values are cast straight to bool, so an unset or non-bool binding value throws.
			var noQuestion = (bool)values[0];
            var haveAnswer = (bool)values[1];

            if (!noQuestion)
                return 0.0;

            if (haveAnswer)
				return 0.0;
            else
				return 1.0;
		}
	}
}
