/*
 * Tracks exercise states for one episode inside a single per-user ExerciseStatisticsInfo record.
 * Load must come first: it sets the episode and reads the stored record, or starts an empty one.
 * GetExercise and UpdateState then work on that in-memory copy. UpdateState writes the whole
 * record back after every change. Clear deletes the stored records but leaves any loaded copy as
 * it is.
 */
using System;
using System.Linq;
using Tutor.Foundation.Json;
using Tutor.Foundation.Util;
using Tutor.Logic.Storage;

namespace Tutor.Logic.Table
{
    public class TutorialExerciseStatisticsHelper
    {
        #region attribute
        private ExerciseStatisticsInfo StatisticsInfo { get; set; }
        private int EpisodeId { get; set; }

        #endregion

        public void Load(int episodeId)
        {
            EpisodeId = episodeId;
            // Read with no filter, so one record holds the states of every episode.
            StatisticsInfo = StorageHelper.PerUser.GetOne<ExerciseStatisticsInfo>() ?? new ExerciseStatisticsInfo();
        }

        public ExerciseState GetExercise(int exerciseId)
        {
            // Returns null when the episode, or the exercise within it, has no entry.
            var episodeState = StatisticsInfo.EpisodeStates.FirstOrDefault(ep => ep.EpisodeId == EpisodeId);
            if (episodeState == null)
            {
                return null;
            }
            return episodeState.ExerciseStates.FirstOrDefault(ex => ex.ExerciseId == exerciseId);
        }

        public void UpdateState(int exerciseId, int state, string answer, int elapsedTime = 0)
        {
            // Any failure, including a call before Load while StatisticsInfo is null, is logged as
            // a warning and swallowed, so callers get no signal.
            try
            {
                if (StatisticsInfo.EpisodeStates == null)
                {
                    StatisticsInfo.EpisodeStates = new System.Collections.Generic.List<EpisodeState>();
                }

                EpisodeState episodeState = StatisticsInfo.EpisodeStates.FirstOrDefault(ep => ep.EpisodeId == EpisodeId);
                if (episodeState == null)
                {
                    episodeState = new EpisodeState
                    {
                        EpisodeId = EpisodeId,
                        ExerciseStates = new System.Collections.Generic.List<ExerciseState>()
                    };
                    StatisticsInfo.EpisodeStates.Add(episodeState);
                }

                ExerciseState exerciseState = episodeState.ExerciseStates.FirstOrDefault(ex => ex.ExerciseId == exerciseId);
                if (exerciseState == null)
                {
                    exerciseState = new ExerciseState
                    {
                        ExerciseId = exerciseId,
                        State = state,
                        Answer = answer,
                        ElapsedTime = elapsedTime
                    };
                    episodeState.ExerciseStates.Add(exerciseState);
                }
                else
                {
                    // For an exercise already present only State changes; its Answer and
                    // ElapsedTime keep their first values.
                    exerciseState.State = state;
                }
                StorageHelper.PerUser.PutOne(StatisticsInfo);
            }
            catch(Exception ex)
            {
                Logger.CommonLogger.Warn(ex, nameof(ExerciseStatisticsInfo));
            }
        }

        /// <summary>
        /// Static, so an instance already loaded keeps its copy, and its next UpdateState writes
        /// that copy back.
        /// </summary>
        public static void Clear()
        {
            StorageHelper.PerUser.DeleteAll<ExerciseStatisticsInfo>();
        }
    }
}
