/*
 * Rebuilds a room snapshot during replay by applying recorded live messages to it one at a time.
 * The constructor takes the starting snapshot, and each On* method changes that same object in
 * place, mostly its RoomInfo, KeynoteInfo and StrokeInfo. ResultRoomSnapShot then hands the object
 * back. Most handlers dereference RoomInfo, KeynoteInfo or StageInfo without a null check. So the
 * snapshot must already hold them, or an earlier OnRoomInfo, OnKeynoteInfo or OnStageInfo call
 * must have set them, before the dependent messages arrive.
 */
using System.Collections.Generic;
using Tutor.Foundation.Proto.LectureProto;
// The lecture room's other messages are the large room's (as in Tutor.Foundation.Data.Engine's Lecture* classes).
using Tutor.Foundation.Proto.LargeProto;
using RoomInfoProto = Tutor.Foundation.Proto.LectureProto.RoomInfoProto;
using MembershipProto = Tutor.Foundation.Proto.LectureProto.MembershipProto;
using RoomSnapshotProto = Tutor.Foundation.Proto.LectureProto.RoomSnapshotProto;
using EndBallotProto = Tutor.Foundation.Proto.LectureProto.EndBallotProto;
using Tutor.Foundation.Data.Engine;

namespace Tutor.Student.MVVM.Model
{
    /// <summary>
    /// 值于录播中还原直播时的房间信息
    /// </summary>
    public class ReplaySimulateRoom
    {
        #region 构造函数

        public ReplaySimulateRoom(RoomSnapshotProto proto)
        {
            this.RoomSnapShot = proto;
        }

        /// <summary>
        /// This is the object every handler changes; assigning a new one through the setter sends
        /// later messages to it.
        /// </summary>
        public RoomSnapshotProto RoomSnapShot { set; get; }
        #endregion

        #region proto

        /// <summary>
        /// Returns the same instance, not a copy, so messages applied afterwards keep changing what
        /// the caller holds.
        /// </summary>
        public RoomSnapshotProto ResultRoomSnapShot()
        {
            return this.RoomSnapShot;
        }

        /// <summary>
        /// Replaces RoomInfo as a whole, dropping membership, start time, exercise, device and
        /// stage values written by earlier messages.
        /// </summary>
        public void OnRoomInfo(RoomInfoProto proto)
        {
            this.RoomSnapShot.RoomInfo = proto;
        }
        
        public void OnMemberShip(MembershipProto proto)
        {
            this.RoomSnapShot.RoomInfo.Membership = proto;
        }

        public void OnStartClass(StartClassProto proto)
        {
            // Only the start time is taken from the message; other RoomInfo fields stay as they
            // were.
            this.RoomSnapShot.RoomInfo.StartTime = proto.StartTime;
        }

        public void OnStartClassResult(StartClassResultProto proto)
        {

        }

        public void OnEndClass(EndClassProto proto)
        {

        }

        public void OnEndClassResult(EndClassResultProto proto)
        {

        }

        public void OnSendMessage(SendMessageProto proto)
        {

        }

        public void OnBanInfo(BanInfoProto proto)
        {

        }

        public void OnKeynoteInfo(KeynoteInfoProto proto)
        {
            // Swaps the whole section and page tree; later page, insert and section messages work
            // on this new tree.
            this.RoomSnapShot.KeynoteInfo = proto;
        }

        public void OnStrokeInfo(StrokeInfoProto proto)
        {

        }

        public void OnPageTo(PageToProto proto)
        {
            // Only the current page id changes; nothing checks that a page with this id exists in
            // any section.
            this.RoomSnapShot.KeynoteInfo.CurrentPageId = proto.PageId;
        }

        /// <summary>
        /// Places the new page right after the page whose Id equals CurrentPageId, searching
        /// sections in order and stopping at the first match. If no page matches, nothing is
        /// inserted. Example: a section with pages [5, 7, 9] and CurrentPageId 7 becomes [5, 7,
        /// new, 9].
        /// </summary>
        public void OnInsertPageAfter(InsertPageAfterProto proto)
        {
            if (proto.Page == null)
                return;
            var newPage = proto.Page;
            var currentPageId = proto.CurrentPageId;
            for (int i = 0; i < this.RoomSnapShot.KeynoteInfo.Section.Count; i++)
            {
                for (int j = 0; j < this.RoomSnapShot.KeynoteInfo.Section[i].Page.Count; j++)
                {
                    if (this.RoomSnapShot.KeynoteInfo.Section[i].Page[j].Id == currentPageId)
                    {
                        this.RoomSnapShot.KeynoteInfo.Section[i].Page.Insert(j + 1, newPage);
                        return;
                    }
                }
            }
        }

        public void OnInsertPageAfterResult(InsertPageResultProto proto)
        {

        }

        /// <summary>
        /// Groups strokes by page. The stroke goes into the first StrokeInfo whose PageId equals
        /// the stroke's CurrentPageId; if there is none, a new StrokeInfo for that page is created
        /// and appended. Example: entries for pages 3 and 4 plus a stroke on page 5 give a third
        /// entry holding that one stroke.
        /// </summary>
        public void OnStroke(StrokeProto proto)
        {
            if (proto == null)
                return;
            StrokeInfoProto info = null;
            foreach (var item in this.RoomSnapShot.StrokeInfo)
            {
                if (item.PageId == proto.CurrentPageId)
                {
                    info = item;
                    break;
                }
            }
            if (info != null)
            {
                info.Stroke.Add(proto);
            }
            else
            {
                info = new StrokeInfoProto { PageId = proto.CurrentPageId };
                info.Stroke.Add(proto);
                this.RoomSnapShot.StrokeInfo.Add(info);
            }
        }

        /// <summary>
        /// Copies the answer statistics, status, answer count and ranking onto every entry with the
        /// same QuestionId. A question with no entry is dropped; no entry is added for it.
        /// </summary>
        public void OnExerciseStatistics(ExerciseStatisticsProto proto)
        {
            foreach (var item in this.RoomSnapShot.RoomInfo.ExerciseStatistics)
            {
                if (item.QuestionId == proto.QuestionId)
                {
                    item.AnswerStatistic = proto.AnswerStatistic;
                    item.Status = proto.Status;
                    item.AnswerCount = proto.AnswerCount;
                    item.RankStatistic = proto.RankStatistic;
                }
            }
        }

        /// <summary>
        /// Each entry for the question gets status 1 and the message's start time.
        /// </summary>
        public void OnStartExercise(StartExerciseProto proto)
        {
            foreach (var item in this.RoomSnapShot.RoomInfo.ExerciseStatistics)
            {
                if (item.QuestionId == proto.QuestionId)
                {
                    item.StartTime = proto.StartTime;
                    item.Status = 1;
                }
            }
        }

        public void OnEndExercise(EndExerciseProto proto)
        {
            foreach (var item in this.RoomSnapShot.RoomInfo.ExerciseStatistics)
            {
                if (item.QuestionId == proto.QuestionId)
                {
                    item.StartTime = proto.EndTime;
                    // Status 2 follows status 1 from OnStartExercise for the same question.
                    item.Status = 2;
                }
            }
        }

        public void OnStartBallot(StartBallotProto proto)
        {

        }

        public void OnEndBallot(EndBallotProto proto)
        {

        }

        public void OnBallotStatistics(BallotStatisticsProto proto)
        {

        }

        public void OnOpenDevice(OpenDeviceProto proto)
        {
            // Opening or closing a device only flips the teacher camera flag; the message's own
            // fields are not read.
            this.RoomSnapShot.RoomInfo.TeacherCameraAvailable = true;
        }

        public void OnCloseDevice(CloseDeviceProto proto)
        {
            this.RoomSnapShot.RoomInfo.TeacherCameraAvailable = false;
        }

        public void OnStartReceive(StartReceiveProto proto)
        {

        }

        public void OnStopReceive(StopReceiveProto proto)
        {

        }

        public void OnStartSend(StartSendProto proto)
        {
            // Sending start and stop only flip the teacher video flag.
            this.RoomSnapShot.RoomInfo.TeacherVideoSending = true;
        }

        public void OnStopSend(StopSendProto proto)
        {
            this.RoomSnapShot.RoomInfo.TeacherVideoSending = false;
        }

        /// <summary>
        /// For every top-level snapshot section whose Id appears in the message, the page list is
        /// replaced by the message's pages. Message sections the snapshot lacks are ignored, and
        /// only top-level sections are compared.
        /// </summary>
        public void OnUpdateSection(UpdateSectionProto proto)
        {
            foreach (var item in this.RoomSnapShot.KeynoteInfo.Section)
            {
                foreach (var item1 in proto.Section)
                {
                    if (item.Id == item1.Id)
                    {
                        item.Page.Clear();
                        item.Page.AddRange(item1.Page);
                    }
                }
            }
        }

        public void OnInsertSection(InsertSectionProto proto)
        {
            var parentId = proto.ParentId;
            var prevId = proto.PreviousSiblingId;
            var newSectionProto = proto.Section;

            if (newSectionProto == null) return;

            // A ParentId of zero or less means a top-level section. A PreviousSiblingId of zero or
            // less puts it first. Otherwise it goes right after the top-level section with that
            // Id, and nothing is inserted when no such sibling exists.
            if (parentId <= 0)
            {
                #region 方法一

                if (prevId <= 0)
                {
                    this.RoomSnapShot.KeynoteInfo.Section.Insert(0, newSectionProto);
                }
                else
                {
                    for (int i = 0; i < this.RoomSnapShot.KeynoteInfo.Section.Count; i++)
                    {
                        if (this.RoomSnapShot.KeynoteInfo.Section[i].Id == prevId)
                        {
                            this.RoomSnapShot.KeynoteInfo.Section.Insert(i + 1, newSectionProto);
                            return;
                        }
                    }
                }
                #endregion
            }
            else
            {
                // A positive ParentId leaves nesting to SectionProtoExtention.InsertSubSection,
                // tried on each top-level section in turn; the loop stops at the first call that
                // returns false.
                foreach (var item in this.RoomSnapShot.KeynoteInfo.Section)
                {
                    var r = SectionProtoExtention.InsertSubSection(item, proto);
                    if (!r)
                        return;
                }
            }
        }

        public void OnStageInfo(StageInfoProto proto)
        {
            this.RoomSnapShot.RoomInfo.StageInfo = proto;
        }

        public void OnUpdateStage(UpdateStageProto proto)
        {
            // Only the current stage index changes, so StageInfo must already be set by
            // OnStageInfo or the starting snapshot.
            this.RoomSnapShot.RoomInfo.StageInfo.CurrentStageIndex = proto.CurrentStageIndex;
        }

        /// <summary>
        /// Clears Active on the old stage before setting it on the new one, so an unchanged index
        /// leaves that stage active. Example: active 0 and StageIndex 2 give stage 0 inactive,
        /// stage 2 active, and index 2. Both indexes must be within Stage, or indexing throws.
        /// </summary>
        public void OnActiveStage(ActiveStageProto proto)
        {
            if (this.RoomSnapShot.RoomInfo.StageInfo != null)
            {
                var oldactiveStage = this.RoomSnapShot.RoomInfo.StageInfo.Stage[this.RoomSnapShot.RoomInfo.StageInfo.ActiveStageIndex];
                var newactiveStage = this.RoomSnapShot.RoomInfo.StageInfo.Stage[proto.StageIndex];
                oldactiveStage.Active = false;
                newactiveStage.Active = true;
                this.RoomSnapShot.RoomInfo.StageInfo.ActiveStageIndex = proto.StageIndex;
            }
        }

        #endregion
    }
}
