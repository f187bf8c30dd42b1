/*
 * Tracks per-lesson exercise progress for the current user in a single ExerciseStatisticsInfo
 * record, which holds a list of episode states, each with its own exercise states. Load must run
 * first, because it fixes the episode id and reads the record. After that, GetExercise looks
 * entries up, and UpdateState creates or updates them and writes the whole record back.
 */
using System.Linq;
using Tutor.Foundation.Json;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic.Storage;

namespace Tutor.Logic.Table
{
    public class TutorialExerciseStatisticsHelper
    {
        private ExerciseStatisticsInfo StatisticsInfo
        {
            get;
            set;
        }

        private int EpisodeId { get; set; }

        public void Load(int episodeId)
        {
            EpisodeId = episodeId;
            StatisticsInfo = StorageHelper.PerUser.GetOne<ExerciseStatisticsInfo>() ?? new ExerciseStatisticsInfo();
        }

        public ExerciseState GetExercise(int exerciseId)
        {
            // Returns null when this episode has no entry yet, and also when the exercise itself
            // is missing.
            var episodeState = StatisticsInfo.EpisodeStates.FirstOrDefault(ep => ep.EpisodeId == EpisodeId);
            if (episodeState == null)
            {
                // no state
                return null;
            }

            return episodeState.ExerciseStates.FirstOrDefault(ex => ex.ExerciseId == exerciseId);
        }


        public void UpdateState(int exerciseId, int state, string answer, int elapsedTime = 0)
        {
            try
            {
                if (StatisticsInfo.EpisodeStates == null)
                {
                    StatisticsInfo.EpisodeStates = new System.Collections.Generic.List<EpisodeState>();
                }

                var episodeState = StatisticsInfo.EpisodeStates.FirstOrDefault(ep => ep.EpisodeId == EpisodeId);
                if (episodeState == null)
                {
                    episodeState = new EpisodeState()
                    {
                        EpisodeId = EpisodeId,
                        ExerciseStates = new System.Collections.Generic.List<ExerciseState>()
                    };
                    StatisticsInfo.EpisodeStates.Add(episodeState);
                }

                var exerciseState = episodeState.ExerciseStates.FirstOrDefault(ex => ex.ExerciseId == exerciseId);
                if (exerciseState == null)
                {
                    exerciseState = new ExerciseState()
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
                    // For an exercise already recorded only State changes, and the answer and
                    // elapsed time stored on the first call are kept.
                    exerciseState.State = state;
                }

                // The whole record is rewritten on every update, covering all episodes and not
                // just the loaded one.
                StorageHelper.PerUser.PutOne(StatisticsInfo);
            }
            catch (System.Exception e)
            {
                // Storage or lookup failures are logged as warnings and swallowed, so the
                // in-memory state can differ from what is stored.
                CommonLogger.Warn(e, nameof(ExerciseStatisticsInfo));
            }
        }

        public static void Clear()
        {
            StorageHelper.PerUser.DeleteAll<ExerciseStatisticsInfo>();
        }
    }
}
