/*
 * Persists per-user quiz progress as one UnifiedQuizAnswersInfo record per episode and quiz pair,
 * holding the current page, the statistics flag and the answers. Each update reads the matching
 * record, creates a fresh one when none matches and changes it. It then hands the record to
 * WriteToFile, which stamps the episode id and stores it.
 */
using System.Collections.Generic;
using System.Linq;
using Tutor.Foundation.Json;
using Tutor.Logic.Storage;

namespace Tutor.Logic.Table
{
    public class UnifiedQuizAnswersStorageHelper
    {
        public static void DeleteFile()
        {
            StorageHelper.PerUser.DeleteAll<UnifiedQuizAnswersInfo>();
        }

        private static void WriteToFile(int episodeId, UnifiedQuizAnswersInfo info)
        {
            // Records that are null or have a quiz id of zero or below are never stored.
            if (info?.QuizId > 0)
            {
                info.EpisodeId = episodeId;
                StorageHelper.PerUser.PutOne(info);
            }
        }

        public static UnifiedQuizAnswersInfo GetAnswersInfo(int episodeId, long quizId)
        {
            return StorageHelper.PerUser.GetOne<UnifiedQuizAnswersInfo>(x => x.EpisodeId == episodeId && x.QuizId == quizId);
        }

        public static bool HasShowStatistics(int episodeId, long quizId)
        {
            var answersInfo = GetAnswersInfo(episodeId, quizId);
            // A missing record makes the null-conditional comparison true, so this returns false
            // instead of throwing.
            if (answersInfo?.QuizId != quizId)
            {
                return false;
            }

            return answersInfo.ShowStatistics;
        }

        public static void UpdatePageId(int pageId, bool showStatistics, int episodeId, long quizId)
        {
            // read.
            var answersInfo = GetAnswersInfo(episodeId, quizId);
            if (answersInfo?.QuizId != quizId)
            {
                answersInfo = new UnifiedQuizAnswersInfo()
                {
                    QuizId = quizId,
                    PageId = pageId,
                    ShowStatistics = showStatistics,
                    Answers = new List<UnifiedUserAnswerVo>(),
                };
            }
            else
            {
                answersInfo.PageId = pageId;
                answersInfo.ShowStatistics = showStatistics;
            }

            // write.
            WriteToFile(episodeId, answersInfo);
        }

        public static void UpdateState(long quizId, Dictionary<int, UnifiedUserAnswerVo> answerVos, int episodeId, int pageId)
        {
            // read.
            var answersInfo = GetAnswersInfo(episodeId, quizId);
            // A new record leaves ShowStatistics at its default, while an existing one keeps its
            // stored flag.
            if (answersInfo?.QuizId != quizId)
            {
                answersInfo = new UnifiedQuizAnswersInfo()
                {
                    QuizId = quizId,
                    PageId = pageId,
                    Answers = new List<UnifiedUserAnswerVo>(),
                };
            }

            // modify.
            answersInfo.PageId = pageId;
            // The stored answer list is replaced by the dictionary's values, not merged: passing
            // two answers over five stored ones leaves two.
            answersInfo.Answers = new List<UnifiedUserAnswerVo>(answerVos.Values.ToList());


            // write.
            WriteToFile(episodeId, answersInfo);
        }
    }
}
