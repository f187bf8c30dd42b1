/*
 * Does the same per-user page, statistics and answer bookkeeping for live quizzes, keyed by
 * episode and live quiz id. Answers are stored flattened as LiveQuizAnswer, with the answer held
 * as a string. On read they are rebuilt into UserAnswerVo objects, where InitChoiceAnswerVo
 * restores choice answers as ChoiceAnswerVo.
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
            // Nothing is stored unless LiveQuizId is above zero, and the episode id is stamped
            // here on every write.
            if (info?.LiveQuizId > 0)
            {
                info.EpisodeId = episodeId;
                StorageHelper.PerUser.PutOne(info);
            }
        }

        private static LiveQuizAnswersInfo GetAnswersInfo(int episodeId, long liveQuizId)
        {
            // Never returns null: a missing record becomes an empty LiveQuizAnswersInfo, so
            // callers detect absence by comparing LiveQuizId with the requested id.
            return StorageHelper.PerUser.GetOne<LiveQuizAnswersInfo>(x => x.EpisodeId == episodeId && x.LiveQuizId == liveQuizId) ?? new LiveQuizAnswersInfo();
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
            // Answers are rebuilt only when the stored record belongs to this live quiz; otherwise
            // the list stays null.
            var userAnswerVoList = answersInfo.LiveQuizId == liveQuizId ? answersInfo.Answers.Select(a => new UserAnswerVo()
            {
                QuestionId = a.Id,
                Answer = InitChoiceAnswerVo(a.Type, a.Answer),
                QuestionIndex = a.QuestionIndex
            }).ToList() : null;

            // Returns null when nothing is stored for this quiz; otherwise Item1 is the saved page
            // and Item2 the rebuilt answers.
            return userAnswerVoList == null ? null : new Tuple<int, List<UserAnswerVo>>(answersInfo.PageId, userAnswerVoList);
        }

        public static void UpdatePageId(int pageId, bool showStatistics, int episodeId, long liveQuizId)
        {
            // read.
            var answersInfo = GetAnswersInfo(episodeId, liveQuizId);
            // For an existing record only the page and the flag change, and its answers are kept.
            if (answersInfo.LiveQuizId != liveQuizId)
            {
                answersInfo = new LiveQuizAnswersInfo()
                {
                    LiveQuizId = liveQuizId,
                    PageId = pageId,
                    ShowStatistics = showStatistics,
                    Answers = new System.Collections.Generic.List<LiveQuizAnswer>()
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

        public static void UpdateState(long liveQuizId, Dictionary<long, UserAnswerVo> answerVos, int episodeId, int pageId)
        {
            // read.
            var answersInfo = GetAnswersInfo(episodeId, liveQuizId);
            if (answersInfo.LiveQuizId != liveQuizId)
            {
                answersInfo = new LiveQuizAnswersInfo()
                {
                    LiveQuizId = liveQuizId,
                    PageId = pageId,
                    Answers = new System.Collections.Generic.List<LiveQuizAnswer>()
                };
            }

            // modify.
            answersInfo.PageId = pageId;
            // Each UserAnswerVo is reduced to its question id, answer type, answer string and
            // question index, and the new list replaces the stored one; the dictionary keys are
            // not kept.
            answersInfo.Answers = new List<LiveQuizAnswer>(answerVos.Values.Select(answerVo => new LiveQuizAnswer()
            {
                Id = answerVo.QuestionId,
                Type = answerVo.Answer.Type,
                Answer = answerVo.Answer.AnswerInString,
                QuestionIndex = answerVo.QuestionIndex
            }));

            // write.
            WriteToFile(episodeId, answersInfo);
        }

        /// <summary>
        /// Only AnswerM answers become a ChoiceAnswerVo, with Choice and AnswerInString both set to
        /// the stored string. Every other type comes back as a plain AnswerVo carrying just its
        /// type and string.
        /// </summary>
        private static AnswerVo InitChoiceAnswerVo(AnswerType type, string answer)
        {
            switch (type)
            {
                case AnswerType.AnswerM:
                    {
                        return new ChoiceAnswerVo()
                        {
                            Type = AnswerType.AnswerM,
                            Choice = answer,
                            AnswerInString = answer
                        };
                    }

                default:
                    {
                        return new AnswerVo()
                        {
                            Type = type,
                            AnswerInString = answer
                        };
                    }
            }
        }
    }
}
