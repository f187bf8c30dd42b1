/*
 * Two helpers for exercise results: one counts the users who chose an answer picked by index, the
 * other formats seconds as a rank time.
 */
using System;
using Tutor.Foundation.Data.Engine;

namespace Tutor.Logic.Model
{
    public static class ExerciseStatisticsHelper
    {
        public static int GetUserCount(this ExerciseStatistics es, int index)
        {
            // Index 3 gives label "3"; the first matching answer's count is returned, or 0 when
            // none match.
            var label = Convert.ToChar(0x30 + index).ToString();

            foreach (var answerStatistic in es.AnswerStatistics)
            {
                if (answerStatistic.Answer == label)
                {
                    return answerStatistic.UserCount;
                }
            }

            return 0;
        }

        public static string FormatRankTime(long rankTime)
        {
            string rankStr = "";

            // 125 seconds formats as 2'05", and 45 seconds as 45".
            if (rankTime < 60)
            {
                rankStr = string.Format("{0}\"", rankTime);
            }
            else
            {
                rankStr = string.Format("{0}'{1:D2}\"", rankTime / 60, rankTime % 60);
            }

            return rankStr;
        }
    }
}
