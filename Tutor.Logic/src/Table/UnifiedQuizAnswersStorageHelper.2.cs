/*
 * Keeps each user's unified-quiz progress in StorageHelper.PerUser, one record per episode and
 * quiz: page, statistics flag and answers. The answers are stored as given. GetAnswersInfo is
 * public and returns null on a miss. Callers use ?. so that null counts as a mismatch. The update
 * methods build or change a record and store it through WriteToFile, and DeleteFile removes every
 * such record for the user.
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
            // Records without a positive quiz id are skipped, so nothing is written for quizId 0.
            if (info == null || info.QuizId <= 0)
            {
                return;
            }
            info.EpisodeId = episodeId;
            StorageHelper.PerUser.PutOne(info);
        }

        public static UnifiedQuizAnswersInfo GetAnswersInfo(int episodeId, long quizId)
        {
            return StorageHelper.PerUser.GetOne<UnifiedQuizAnswersInfo>(x => x.EpisodeId == episodeId && x.QuizId == quizId);
        }

        public static bool HasShowStatistics(int episodeId, long quizId)
        {
            var answersInfo = GetAnswersInfo(episodeId, quizId);
            // For a missing record, answersInfo?.QuizId is null, which never equals quizId, so the
            // result is false.
            if (answersInfo?.QuizId != quizId)
            {
                return false;
            }
            return answersInfo.ShowStatistics;
        }

        public static void UpdatePageId(int pageId, bool showStatistics, int episodeId, long quizId)
        {
            var quizAnswerVo = GetAnswersInfo(episodeId, quizId);
            // A miss builds a new record with no answers. A match changes only page and flag and
            // keeps the stored answers.
            if (quizAnswerVo?.QuizId != quizId)
            {
                quizAnswerVo = new UnifiedQuizAnswersInfo
                {
                    QuizId = quizId,
                    PageId = pageId,
                    ShowStatistics = showStatistics,
                    Answers = new List<UnifiedUserAnswerVo>()
                };
            }
            else
            {
                quizAnswerVo.PageId = pageId;
                quizAnswerVo.ShowStatistics = showStatistics;
            }
            WriteToFile(episodeId, quizAnswerVo);
        }

        public static void UpdateState(long quizId, Dictionary<int, UnifiedUserAnswerVo> answerVos, int episodeId, int pageId)
        {
            var quizAnswerVo = GetAnswersInfo(episodeId, quizId);
            if (quizAnswerVo?.QuizId != quizId)
            {
                quizAnswerVo = new UnifiedQuizAnswersInfo
                {
                    QuizId = quizId,
                    PageId = pageId,
                    Answers = new List<UnifiedUserAnswerVo>()
                };
            }
            quizAnswerVo.PageId = pageId;
            // The dictionary's values are copied into a new list in its enumeration order, and its
            // keys are dropped. Previously stored answers not in the dictionary are lost.
            quizAnswerVo.Answers = new List<UnifiedUserAnswerVo>(answerVos.Values.ToList());
            WriteToFile(episodeId, quizAnswerVo);
        }
    }
}
