/*
 * Keeps each user's live-quiz progress in StorageHelper.PerUser, one record per episode and quiz:
 * the current page, whether statistics are shown, and the answers. GetAnswersInfo returns an empty
 * record when nothing matches, so callers spot a miss by comparing its LiveQuizId with the id they
 * asked for. The update methods read the record or build a new one, change it and store it again
 * through WriteToFile, which also sets the episode id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tutor.Foundation.Json;
using Tutor.Logic.Storage;

namespace Tutor.Logic.Table
{
    public class LiveQuizAnswersStorageHelper
    {
        private static void WriteToFile(int episodeId, LiveQuizAnswersInfo info)
        {
            // A record without a positive quiz id is dropped without notice, so calls with
            // liveQuizId 0 store nothing.
            if (info == null || info.LiveQuizId <= 0)
            {
                return;
            }
            info.EpisodeId = episodeId;
            StorageHelper.PerUser.PutOne(info);
        }

        private static LiveQuizAnswersInfo GetAnswersInfo(int episodeId, long liveQuizId)
        {
            var info = StorageHelper.PerUser.GetOne<LiveQuizAnswersInfo>(x => x.EpisodeId == episodeId && x.LiveQuizId == liveQuizId);
            // The empty record keeps the default LiveQuizId, which never equals a positive
            // requested id.
            return info ?? new LiveQuizAnswersInfo();
        }

        public static bool HasShowStatistics(int episodeId, long liveQuizId)
        {
            var answersInfo = GetAnswersInfo(episodeId, liveQuizId);
            if (answersInfo.LiveQuizId != liveQuizId)
            {
                return false;
            }
            return answersInfo.ShowStatistics;
        }

        public static Tuple<int, List<UserAnswerVo>> GetAnswerAndCurrentPage(int episodeId, long liveQuizId)
        {
            var answersInfo = GetAnswersInfo(episodeId, liveQuizId);
            // On a match, each stored answer is turned back into a view object, with
            // InitChoiceAnswerVo rebuilding the answer. On a miss the result is null.
            List<UserAnswerVo> answerVos = answersInfo.LiveQuizId == liveQuizId ? answersInfo.Answers.Select(a => new UserAnswerVo
            {
                QuestionId = a.Id,
                Answer = InitChoiceAnswerVo(a.Type, a.Answer),
                QuestionIndex = a.QuestionIndex
            }).ToList() : null;
            // Stored PageId 3 with two answers gives (3, two-item list). With no record the whole
            // result is null, not an empty list.
            return answerVos == null ? null : new Tuple<int, List<UserAnswerVo>>(answersInfo.PageId, answerVos);
        }

        public static void UpdatePageId(int pageId, bool showStatistics, int episodeId, long liveQuizId)
        {
            var quizAnswerVo = GetAnswersInfo(episodeId, liveQuizId);
            // With no matching record, a fresh one is built with no answers. Otherwise only the
            // page and the flag change, and the stored answers are kept.
            if (quizAnswerVo.LiveQuizId != liveQuizId)
            {
                quizAnswerVo = new LiveQuizAnswersInfo
                {
                    LiveQuizId = liveQuizId,
                    PageId = pageId,
                    ShowStatistics = showStatistics,
                    Answers = new List<LiveQuizAnswer>()
                };
            }
            else
            {
                quizAnswerVo.PageId = pageId;
                quizAnswerVo.ShowStatistics = showStatistics;
            }
            WriteToFile(episodeId, quizAnswerVo);
        }

        public static void UpdateState(long liveQuizId, Dictionary<long, UserAnswerVo> answerVos, int episodeId, int pageId)
        {
            var quizAnswerVo = GetAnswersInfo(episodeId, liveQuizId);
            if (quizAnswerVo.LiveQuizId != liveQuizId)
            {
                quizAnswerVo = new LiveQuizAnswersInfo
                {
                    LiveQuizId = liveQuizId,
                    PageId = pageId,
                    Answers = new List<LiveQuizAnswer>()
                };
            }
            quizAnswerVo.PageId = pageId;
            // The stored answers are replaced entirely by the dictionary's values, and its keys
            // are not used. Answers missing from the dictionary are lost. A newly built record
            // keeps ShowStatistics at its default.
            quizAnswerVo.Answers = new List<LiveQuizAnswer>(answerVos.Values.Select(answerVo => new LiveQuizAnswer
            {
                Id = answerVo.QuestionId,
                Type = answerVo.Answer.Type,
                Answer = answerVo.Answer.AnswerInString,
                QuestionIndex = answerVo.QuestionIndex
            }).ToList());
            WriteToFile(episodeId, quizAnswerVo);
        }

        /// <summary>
        /// A Choice answer becomes a ChoiceAnswerVo with Choice and AnswerInString both set to the
        /// stored string. Any other type becomes a plain AnswerVo.
        /// </summary>
        private static AnswerVo InitChoiceAnswerVo(AnswerType type, string answer)
        {
            return type == AnswerType.Choice ? new ChoiceAnswerVo
            {
                Type = AnswerType.Choice,
                Choice = answer,
                AnswerInString = answer
            } : new AnswerVo
            {
                Type = type,
                AnswerInString = answer
            };
        }
    }
}
