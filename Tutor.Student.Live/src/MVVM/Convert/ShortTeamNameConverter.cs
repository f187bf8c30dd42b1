/*
 * Looks up a team's short name by id through the team service in the MvvmLight container and wraps
 * it in square brackets for display.
 */
using System;
using System.Globalization;
using System.Linq;
using GalaSoft.MvvmLight.Ioc;
using Tutor.Foundation.Convert;
using Tutor.Foundation.Service;

namespace Tutor.Student.MVVM.Convert
{
    public class ShortTeamNameConverter : OneWayValueConverterBase
    {
        /// <summary>
        /// The service is resolved on every access and not cached, so each conversion uses the
        /// instance currently registered in SimpleIoc.Default.
        /// </summary>
        private static ITeamService TeamService
        {
            get { return SimpleIoc.Default.GetInstance<ITeamService>(); }
        }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return string.Empty;
            var teamId = int.Parse(value.ToString());
            var shortName = TeamService?.Teams?.FirstOrDefault(t => t.TeamId == teamId)?.ShortName;
            // A null value, a null team list, an unknown id or an empty short name all give an
            // empty string.
            if (string.IsNullOrEmpty(shortName)) return string.Empty;
            return  $"[{shortName}]";
        }
    }
}
