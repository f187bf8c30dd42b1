/*
 * Runs the logic units of a live tutorial session, each built through a factory registered under
 * its UnitId. Most completions go into the overridden NotifyCompleted, which leaves the unit that
 * reported before passing the message on. Engine creation is the one step with a follow-up: after
 * reporting, it reads the stored episode details and enters the live connection unit with a ticket
 * built from them. Errors from every unit go to NotifyError.
 */
using TutorEngineAdapter.sylafen;
using Tutor.Foundation.HTTP;
using Tutor.Foundation.Util;
using Tutor.Foundation.json;
using Tutor.Logic.Message;
using Tutor.Logic.Unit;
using Tutor.Logic.UnitManager;
using Tutor.Logic.URL;
using Tutor.Student.Logic.Unit;

namespace Tutor.Student.Logic.UnitManager
{
    public partial class TutorialLiveUnitManager : BaseUnitManager
    {
        /// <summary>
        /// Taken from the episode at construction and used as the episode id when the connection
        /// unit is entered.
        /// </summary>
        private int EpisodeId { get; set; }

        public TutorialLiveUnitManager(EpisodeDetailVO episode)
        {
            LogicUnits[UnitId.ServerContentUnit] = null;
            LogicUnits[UnitId.LiveEngineCreateUnit] = null;
            LogicUnits[UnitId.LiveEngineConnectionUnit] = null;
            LogicUnits[UnitId.KeynoteCheckSumUnit] = null;
            LogicUnits[UnitId.KeynoteUnit] = null;
            LogicUnits[UnitId.CommentQualificationUnit] = null;
            LogicUnits[UnitId.QuestionsUnit] = null;
            LogicUnits[UnitId.ExerciseReportUnit] = null;

            EpisodeId = episode.Id;
            LogicUnitFactory[UnitId.ServerContentUnit]            = LoadServerContent;
            LogicUnitFactory[UnitId.LiveEngineCreateUnit]           = LoadLiveRoomCreate;
            LogicUnitFactory[UnitId.LiveEngineConnectionUnit]       = LoadLiveRoomConnection;
            LogicUnitFactory[UnitId.KeynoteCheckSumUnit]  = LoadSchoolStatisticsComment;
            LogicUnitFactory[UnitId.KeynoteUnit]          = LoadKeynoteMetadata;
            LogicUnitFactory[UnitId.CommentQualificationUnit]     = LoadCommentQualification;
            LogicUnitFactory[UnitId.QuestionsUnit]                 = LoadQuestion;
            LogicUnitFactory[UnitId.ExerciseReportUnit]          = LoadExercisesReport;
        }

        private void OnEngineCreateComplete(BaseMessage message)
        {
            // Completion is reported first, so the create unit is left and CompleteHandler runs
            // before the connection unit is entered.
            NotifyCompleted(message);

            bool flag = false;
            // The ticket comes from the episode details in storage, not from the episode given to
            // the constructor; if none are stored, the connection unit is never entered.
            EpisodeDetailVO episode = InterStorage.Get<EpisodeDetailVO>(EpisodeMessage.EpisodeDetailReceipt, ref flag, false, null);
            if (flag)
            {
                Enter(EpisodeId, UnitId.LiveEngineConnectionUnit, CreateTicket(episode));
            }
        }

        public override void NotifyCompleted(BaseMessage message)
        {
            // Leaves the unit named by message.UnitId, so every unit whose CompleteHandler points
            // here is released once it finishes; CompleteHandler is skipped when null.
            Leave(null, message.UnitId);
            if (CompleteHandler != null) CompleteHandler(message);
        }

        private TicketWpf CreateTicket(EpisodeDetailVO response)
        {
            // Fills the connection ticket with the episode and user ids and the room key's user
            // type, as an int, and its signature. It also sets the WPF client app type, the
            // running executable's version and the cookie named persistent.
            return new TicketWpf()
            {
                id = response.Id,
                user_id = response.Ticket.User.Id,
                user_type = (int)response.RoomKey.UserType,
                app_type = AppType.WPF_CLIENT,
                signature = response.RoomKey.Signature,
                app_version = VersionHelper.GetExecutionVersion(),
                cookie = ExtraHttpHandler.GetCookie("persistent")
            };
        }

        private BaseLogicUnit LoadServerContent()
        {
            // Requests the tutorial category; completion goes to OnServerContentComplete rather
            // than straight to NotifyCompleted.
            return new ServerContentUnit()
            {
                Category = "tutorial",
                CompleteHandler = OnServerContentComplete,
                ErrorHandler = NotifyError
            };
        }

        private BaseLogicUnit LoadLiveRoomCreate()
        {
            return new LiveEngineCreateUnit()
            {
                CompleteHandler = OnEngineCreateComplete,
                ErrorHandler = NotifyError
            };
        }

        private BaseLogicUnit LoadLiveRoomConnection()
        {
            return new LiveEngineConnectionUnit()
            {
                CompleteHandler = NotifyCompleted,
                ErrorHandler = NotifyError
            };
        }

        private BaseLogicUnit LoadSchoolStatisticsComment()
        {
            // Registered under KeynoteCheckSumUnit, this builds a KeynoteCheckSumUnit whose
            // completion goes to NotifyCompleted like the other plain units.
            return new KeynoteCheckSumUnit()
            {
                CompleteHandler = NotifyCompleted,
                ErrorHandler = NotifyError
            };
        }

        private BaseLogicUnit LoadKeynoteMetadata()
        {
            // Points the keynote unit at the tutorial CDN server list.
            return new KeynoteUnit()
            {
                CompleteHandler = NotifyCompleted,
                ErrorHandler = NotifyError,
                Servers = UrlFactory.TutorialCdnServers
            };
        }

        private BaseLogicUnit LoadCommentQualification()
        {
            return new CommentQualificationUnit()
            {
                CompleteHandler = NotifyCompleted,
                ErrorHandler = NotifyError
            };
        }

        private BaseLogicUnit LoadQuestion()
        {
            return new QuestionsUnit()
            {
                CompleteHandler = NotifyCompleted,
                ErrorHandler = NotifyError
            };
        }

        private BaseLogicUnit LoadExercisesReport()
        {
            return new ExerciseReportUnit()
            {
                CompleteHandler = NotifyCompleted,
                ErrorHandler = NotifyError
            };
        }
    }
}
