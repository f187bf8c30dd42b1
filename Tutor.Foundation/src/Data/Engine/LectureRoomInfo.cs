/*
 * Presents a lecture room's state (membership, stage info, times, teacher camera and video flags,
 * per-question exercise statistics) as properties over one RoomInfoProto. Statistics reads go
 * through RoomInfoProtoExtention, which wraps each proto entry in a new ExerciseStatistics, and
 * every lookup scans that list for a QuestionId. To write, a method changes a wrapper and then
 * calls UpdateExerciseStatistics, which puts that wrapper's proto back into the room's list.
 * ProtoData must be set first: only the ExerciseStatistics getter checks for null, and the methods
 * that loop over its null result then throw.
 */
using System.Collections.Generic;
using Tutor.Foundation.Proto.LectureProto;
using ExerciseStatisticsProto = Tutor.Foundation.Proto.LargeProto.ExerciseStatisticsProto;
using Tutor.Foundation.Const;

namespace Tutor.Foundation.Data.Engine
{
    public class LectureRoomInfo
    {
        /// <summary>
        /// Every other member reads this, so it must be set before they are used.
        /// </summary>
        public RoomInfoProto ProtoData { get; set; }

        /// <summary>
        /// Each read returns a new wrapper over the same MembershipProto.
        /// </summary>
        public LectureMembership Membership
        {
            get { return new LectureMembership { ProtoData = ProtoData.Membership }; }
            // The value must not be null; its proto replaces the room's membership.
            set { ProtoData.Membership = value.ProtoData; }
        }

        /// <summary>
        /// Each read wraps the protos anew; the setter is empty, so assigning has no effect.
        /// </summary>
        public IEnumerable<ExerciseStatistics> ExerciseStatistics
        {
            get
            {
                if (ProtoData == null)
                {
                    return null;
                }
                // The list is rebuilt on each read, so each method below builds it once per call.
                return RoomInfoProtoExtention.GetAllExerciseStatisticses(this.ProtoData);
            }
            set
            {
            }
        }

        public long StartTime
        {
            get
            {
                return ProtoData.StartTime;
            }
            set
            {
                ProtoData.StartTime = value;
            }
        }

        public long EndTime
        {
            get
            {
                return ProtoData.EndTime;
            }
            set
            {
                ProtoData.EndTime = value;
            }
        }

        public bool TeacherCameraAvailable
        {
            get { return ProtoData.TeacherCameraAvailable; }
            set { ProtoData.TeacherCameraAvailable = value; }
        }

        public bool TeacherVideoSending
        {
            get
            {
                return ProtoData.TeacherVideoSending;
            }
            set
            {
                ProtoData.TeacherVideoSending = value;
            }
        }

        /// <summary>
        /// A new wrapper on each read; the setter stores the given proto object.
        /// </summary>
        public StageInfo StageInfo
        {
            get { return new StageInfo { ProtoData = ProtoData.StageInfo }; }
            set { ProtoData.StageInfo = value.ProtoData; }
        }

        /// <summary>
        /// A question with no statistics entry counts as ExerciseStatus.Before.
        /// </summary>
        public ExerciseStatus GetExerciseStatus(int questionId)
        {
            foreach (var item in ExerciseStatistics)
            {
                if (item.QuestionId == questionId)
                {
                    return (ExerciseStatus)item.Status;
                }
            }
            return ExerciseStatus.Before;
        }

        /// <summary>
        /// Changes the wrapped proto, then writes it back into the room list.
        /// </summary>
        public void SetExerciseStatus(int questionId, ExerciseStatus status)
        {
            // No return after a match, so with duplicate entries for question 7 each one is
            // changed and written back. Each write-back replaces all question-7 slots, so those
            // slots end up holding the proto of the last matching wrapper.
            foreach (var item in ExerciseStatistics)
            {
                if (item.QuestionId == questionId)
                {
                    item.Status = (int)status;
                    UpdateExerciseStatistics(item);
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as SetExerciseStatus but for StartTime; an unknown questionId
        /// leaves the room unchanged.
        /// </summary>
        public void SetExerciseTime(int questionId, long startTime)
        {
            foreach (var item in ExerciseStatistics)
            {
                if (item.QuestionId == questionId)
                {
                    item.StartTime = startTime;
                    UpdateExerciseStatistics(item);
                }
            }
        }

        public void UpdateExerciseStatistics(ExerciseStatistics exerciseStatistics)
        {
            // Passes the wrapper's own proto object, so the room list stores that same object.
            ProtoData.UpdateExerciseStatistics(exerciseStatistics.ProtaData);
        }

        /// <summary>
        /// Returns null when the question has no entry.
        /// </summary>
        public ExerciseStatistics GetExerciseStatistic(int questionId)
        {
            foreach (var item in ExerciseStatistics)
            {
                if (item.QuestionId == questionId)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// True when every entry is Done, and also when there are no entries.
        /// </summary>
        public bool HasAllExercisesDone()
        {
            // The loop does not stop at the first unfinished entry. For statuses Done then Before,
            // finished becomes false and stays false.
            bool finished = true;
            foreach (var item in ExerciseStatistics)
            {
                if (item.Status != (int)ExerciseStatus.Done)
                {
                    finished = false;
                }
            }
            return finished;
        }
    }

    /// <summary>
    /// Keeps the reading and replacing of the room's repeated statistics field in one place;
    /// without an access modifier it is internal.
    /// </summary>
    static class RoomInfoProtoExtention
    {
        public static IList<ExerciseStatistics> GetAllExerciseStatisticses(this RoomInfoProto proto)
        {
            // A room with no entries gives an empty list, not null.
            IList<ExerciseStatistics> result = new List<ExerciseStatistics>();
            foreach (var item in proto.ExerciseStatistics)
            {
                var exerciseStatistics = new ExerciseStatistics 
                { 
                    ProtaData = item
                };
                result.Add(exerciseStatistics);
            }
            return result;
        }

        /// <summary>
        /// Replaces every entry with a matching QuestionId, duplicates included.
        /// </summary>
        public static void UpdateExerciseStatistics(this RoomInfoProto roomInfoProto, ExerciseStatisticsProto exerciseStatisticsProtoProto)
        {
            for (int i = 0; i < roomInfoProto.ExerciseStatistics.Count; i++)
            {
                if (roomInfoProto.ExerciseStatistics[i].QuestionId == exerciseStatisticsProtoProto.QuestionId)
                {
                    // Stores the given object itself, not a copy, and keeps scanning after a
                    // match.
                    roomInfoProto.ExerciseStatistics[i] = exerciseStatisticsProtoProto;
                }
            }
        }
    }

}
