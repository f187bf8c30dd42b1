/*
 * Picks a medal image for a team leaderboard entry from its rank and, when supplied, its honour
 * type. Two lazily built, frozen image tables are shared by all instances, and a matching honour
 * image takes precedence over the rank image.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Media.Imaging;
using Tutor.Foundation.Convert;
using Tutor.Foundation.Json;

namespace Tutor.Student.MVVM.Control
{
	public class TeamScoreRankImageConverter : OneWayMultiValueConverterBase
	{
		#region 隊伍排名

		/// <summary>
		/// Ranks 0, 1 and 2 map to gold, silver and bronze; any other rank has no entry.
		/// </summary>
		static readonly Lazy<Dictionary<int, BitmapImage>> RankIcon = new Lazy<Dictionary<int, BitmapImage>>(RankIconConstructor);
		static Dictionary<int, BitmapImage> RankIconConstructor()
		{
			Dictionary<int, BitmapImage> kv = new Dictionary<int, BitmapImage>();

			kv.Add(0, new BitmapImage(new Uri("pack://application:,,,/Tutor.UI;component/Image/Common_Icon_Gold.png")));
			kv.Add(1, new BitmapImage(new Uri("pack://application:,,,/Tutor.UI;component/Image/Common_Icon_Silver.png")));
			kv.Add(2, new BitmapImage(new Uri("pack://application:,,,/Tutor.UI;component/Image/Common_Icon_Bronze.png")));

			// Frozen images are read-only and can be shared across bindings and threads.
			foreach (var item in kv)
				item.Value.Freeze();

			return kv;
		}

		#endregion

		#region 隊伍冠軍圖標

		static readonly Lazy<Dictionary<TeamHonorType, BitmapImage>> ChampionRankIcon = new Lazy<Dictionary<TeamHonorType, BitmapImage>>(ChampionIconConstructor);
		static Dictionary<TeamHonorType, BitmapImage> ChampionIconConstructor()
		{
			Dictionary<TeamHonorType, BitmapImage> kv = new Dictionary<TeamHonorType, BitmapImage>();

			// None maps to null so the lookup below falls through to the rank image.
			kv.Add(TeamHonorType.None, null);
			kv.Add(TeamHonorType.Super, new BitmapImage(new Uri("pack://application:,,,/Tutor.Student.Live;component/Resource/Image/LeaderBoard_Icon_1stMedium.png")));
			kv.Add(TeamHonorType.Top, new BitmapImage(new Uri("pack://application:,,,/Tutor.Student.Live;component/Resource/Image/LeaderBoard_Icon_2ndMedium.png")));
			kv.Add(TeamHonorType.Mild, new BitmapImage(new Uri("pack://application:,,,/Tutor.Student.Live;component/Resource/Image/LeaderBoard_Icon_3rdMedium.png")));
			kv.Add(TeamHonorType.Best, new BitmapImage(new Uri("pack://application:,,,/Tutor.Student.Live;component/Resource/Image/Leaderboard_Icon_Besthonor.png")));

			foreach (var item in kv)
				item.Value?.Freeze();

			return kv;
		}

		#endregion

		public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
            // This starting value is always overwritten by values[0] before use.
            int rank = 4;//初始值為4以表示沒有

            if (values == null)
                return null;

            // values[0] must be a boxed int; anything else gives no image.
            if (values.Length == 0 || !(values[0] is int))
                return null;
            rank = (int)values[0];
            TeamHonorType teamHonorType = TeamHonorType.None;

            // The honour type is read only when three values of the expected types are bound.
            if (values.Length > 2 && values[1] is bool && values[2] is TeamHonorType)
            {
                var isInChamptionList = (bool)values[1];
                teamHonorType = (TeamHonorType)values[2];
            }

            BitmapImage bgImage = null;

            // For example, rank 1 with Best gives the best-honour image, rank 1 with None gives
            // silver, and rank 3 with None returns null.
            if (!ChampionRankIcon.Value.TryGetValue(teamHonorType, out bgImage) || bgImage == null)
                RankIcon.Value.TryGetValue(rank, out bgImage);

            return bgImage;
		}
	}
}
