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
			// A value that is not yet a bool (unset binding) yields an opacity of 0.
			var noQuestion = values[0] is bool && (bool)values[0];
            var haveAnswer = !(values[1] is bool) || (bool)values[1];

            if (!noQuestion)
                return 0.0;

            if (haveAnswer)
				return 0.0;
            else
				return 1.0;
		}
	}
}
