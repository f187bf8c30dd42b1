/*
 * Holds a tutorial room page's state. Setting the keynote fetches its pages, and the current page
 * and section are read through it. UpdateMembership keeps RoomInfo.Teacher in step with the
 * episode teacher entering and leaving.
 */
using System.Collections;
using System.Collections.Generic;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto.TutorProto;
using Tutor.Foundation.Proto.Interface;

namespace Tutor.Student.Model
{
    public class TutorialRoomPageModel
    {
        private KeynoteInfoProto _keynoteInfo;

        public RoomInfoProto RoomInfo { get; set; }

        public KeynoteInfoProto KeynoteInfo
        {
            get { return _keynoteInfo; }
            set
            {
                _keynoteInfo = value;
                // The new value must not be null, because FetchPages runs on it right away.
                _keynoteInfo.FetchPages();
            }
        }

        public EpisodeDetailVo EpisodeDetail { get; set; }

        public IEnumerable<QuestionVo> Questions { get; set; }

        public Tutor.Foundation.json.ExerciseVO Exercise { get; set; }

        public IEnumerable<IPageProto> PagesCopy
        {
            get { return _keynoteInfo?.PagesCopy; }
        }

        public SectionProto CurrentSection
        {
            get
            {
                var keynoteInfo = KeynoteInfo;
                // With no keynote the result is null, and CurrentPageId is not read at all,
                // because ?. skips the argument too.
                return (SectionProto)keynoteInfo?.GetSectionByPageId(CurrentPageId);
            }
        }

        public ExerciseQuestions ExerciseQuestions { get; set; }

        public int CurrentPageId
        {
            // Needs KeynoteInfo to be set first.
            get { return _keynoteInfo.CurrentPageId; }
            set { _keynoteInfo.CurrentPageId = value; }
        }

        public bool TeacherInRoom
        {
            get { return RoomInfo.Teacher > 0; }
        }

        public void UpdateMembership(MembershipProto proto)
        {
            bool bEntered = false;
            bool bQuitted = false;
            int teacherId = EpisodeDetail.Teacher.Id;

            foreach (var id in proto.QuittedUser)
            {
                if (id == teacherId)
                {
                    bQuitted = true;
                }
            }

            foreach (var id in proto.EnteredUser)
            {
                if (id == teacherId)
                {
                    bEntered = true;
                }
            }

            // Only a real transition changes the teacher. A quit clears it only when a teacher is
            // recorded, and an entry sets it only when none is. If one message has the teacher
            // both quitting and entering while recorded, the teacher is cleared.
            if (RoomInfo.Teacher > 0 && bQuitted)
            {
                RoomInfo.Teacher = 0;
            }
            else if (RoomInfo.Teacher <= 0 && bEntered)
            {
                RoomInfo.Teacher = teacherId;
            }
        }
    }
}
