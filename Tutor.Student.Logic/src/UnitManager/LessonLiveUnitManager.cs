/*
 * Runs a live lesson as ten steps, each kept as an empty slot plus a factory that builds its unit.
 * Every unit reports errors to NotifyError. Most units report completion to NotifyCompleted, which
 * closes that step and then informs the outer handler. The engine create step is the exception:
 * its handler closes that step and then enters the connection step, using a ticket built from the
 * episode detail held in InterStorage.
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
    public partial class LessonLiveUnitManager : BaseUnitManager
    {
        /// <summary>
        /// Set once in the constructor from episode.Id and never reassigned, so later changes to
        /// that episode object are not seen here.
        /// </summary>
        private int _episodeId;
        /// <summary>
        /// Registers the ten live-lesson steps. Beyond the tutorial set it adds exercise questions,
        /// answer submission and answer ranking, and it has no exercise report.
        /// </summary>
        public LessonLiveUnitManager(EpisodeDetailVO episode)
        {
            _episodeId = episode.Id;
            // Every id given a slot here also gets a factory below; both tables use the same ten
            // ids.
            LogicUnits[UnitId.ServerContentUnit]                     = null;
            LogicUnits[UnitId.LiveEngineCreateUnit]                    = null;
            LogicUnits[UnitId.LiveEngineConnectionUnit]                = null;
            LogicUnits[UnitId.KeynoteCheckSumUnit]           = null;
            LogicUnits[UnitId.KeynoteUnit]                   = null;
            LogicUnits[UnitId.CommentQualificationUnit]              = null;
            LogicUnits[UnitId.QuestionsUnit]                          = null;
            LogicUnits[UnitId.ExerciseUnit]                 = null;
            LogicUnits[UnitId.SubmitAnswerUnit]                      = null;
            LogicUnits[UnitId.AnswerRankUnit]                        = null;

            LogicUnitFactory[UnitId.ServerContentUnit]               = LoadServerContent;
            LogicUnitFactory[UnitId.LiveEngineCreateUnit]              = LoadLiveRoomCreate;
            LogicUnitFactory[UnitId.LiveEngineConnectionUnit]          = LoadLiveRoomConnection;
            // This factory builds a KeynoteCheckSumUnit; go by its body rather than its name.
            LogicUnitFactory[UnitId.KeynoteCheckSumUnit]     = LoadSchoolStatisticsComment;
            LogicUnitFactory[UnitId.KeynoteUnit]             = LoadKeynoteMetadata;
            LogicUnitFactory[UnitId.CommentQualificationUnit]        = LoadCommentQualification;
            LogicUnitFactory[UnitId.QuestionsUnit]                    = LoadQuestions;
            LogicUnitFactory[UnitId.ExerciseUnit]           = LoadExercisesQuestion;
            LogicUnitFactory[UnitId.SubmitAnswerUnit]                = LoadSubmitAnswer;
            LogicUnitFactory[UnitId.AnswerRankUnit]                  = LoadAnswerRank;
        }

        /// <summary>
        /// Closes the create step, then starts the connection step, but only if the episode detail
        /// is in storage.
        /// </summary>
        private void OnEngineCreateComplete(BaseMessage message)
        {
            // The outer handler hears of the finished create step before the connection step is
            // entered, and it hears of it even if the episode detail turns out to be missing.
            NotifyCompleted(message);

            bool flag = false;
            // Get reports through flag whether the receipt was found. Flag starts false, so a
            // missing receipt leaves the connection step unentered.
            EpisodeDetailVO episode = InterStorage.Get<EpisodeDetailVO>(EpisodeMessage.EpisodeDetailReceipt, ref flag, false, null);
            if (flag)
            {
                // The ticket comes from the stored episode detail; _episodeId only picks out the
                // room.
                Enter(_episodeId, UnitId.LiveEngineConnectionUnit, CreateTicket(episode));
            }
        }

        /// <summary>
        /// Leave runs before the outer handler, so the handler sees the step already closed.
        /// </summary>
        public override void NotifyCompleted(BaseMessage message)
        {
            // The step to close is chosen by the UnitId carried in the message, not by the
            // manager's current step.
            Leave(null, message.UnitId);
            // With no outer handler attached, completion only closes the step.
            if (CompleteHandler != null) CompleteHandler(message);
        }

        /// <summary>
        /// Lesson ticket: the same as the tutorial one, except that team_id is set to 0.
        /// </summary>
        private TicketWpf CreateTicket(EpisodeDetailVO response)
        {
            // Every field except team_id is read from the stored episode or from local helpers. A
            // null Ticket, Ticket.User or RoomKey throws a NullReferenceException here.
            return new TicketWpf()
            {
                id             = response.Id,
                user_id        = response.Ticket.User.Id,
                user_type      = (int)response.RoomKey.UserType,
                app_type       = AppType.WPF_CLIENT,
                signature      = response.RoomKey.Signature,
                app_version    = VersionHelper.GetExecutionVersion(),
                cookie         = ExtraHttpHandler.GetCookie("persistent"),
                team_id        = 0
            };
        }

        /// <summary>
        /// OnServerContentComplete is declared in another part of this partial class.
        /// </summary>
        private BaseLogicUnit LoadServerContent()
        {
            // The tutorial manager passes "tutorial" here; this is the only difference in how the
            // two build this unit.
            return new ServerContentUnit()
            {
                Category = "lecture",
                CompleteHandler = OnServerContentComplete,
                ErrorHandler    = NotifyError
            };
        }

        private BaseLogicUnit LoadLiveRoomCreate()
        {
            // Its completion goes to OnEngineCreateComplete rather than NotifyCompleted, which is
            // what chains creation into connection.
            return new LiveEngineCreateUnit()
            {
                CompleteHandler = OnEngineCreateComplete,
                ErrorHandler    = NotifyError
            };
        }

        private BaseLogicUnit LoadLiveRoomConnection()
        {
            // Completion is closed through NotifyCompleted, so no further step is chained after
            // the connection.
            return new LiveEngineConnectionUnit()
            {
                CompleteHandler = NotifyCompleted,
                ErrorHandler    = NotifyError
            };
        }

        private BaseLogicUnit LoadSchoolStatisticsComment()
        {
            // Like the remaining steps, this one closes itself when done and starts nothing after
            // it.
            return new KeynoteCheckSumUnit()
            {
                CompleteHandler = NotifyCompleted,
                ErrorHandler    = NotifyError
            };
        }

        /// <summary>
        /// Lesson slides come from the lesson CDN servers.
        /// </summary>
        private BaseLogicUnit LoadKeynoteMetadata()
        {
            return new KeynoteUnit()
            {
                CompleteHandler = NotifyCompleted,
                ErrorHandler    = NotifyError,
                Servers = UrlFactory.LessonCdnServers
            };
        }

        private BaseLogicUnit LoadCommentQualification()
        {
            // Completion closes the step through NotifyCompleted.
            return new CommentQualificationUnit()
            {
                CompleteHandler = NotifyCompleted,
                ErrorHandler    = NotifyError
            };
        }

        private BaseLogicUnit LoadQuestions()
        {
            // Completion closes the step through NotifyCompleted.
            return new QuestionsUnit()
            {
                CompleteHandler = NotifyCompleted,
                ErrorHandler    = NotifyError
            };
        }

        /// <summary>
        /// This step uses ExerciseUnit, not the ExerciseReportUnit used by the tutorial manager.
        /// </summary>
        private BaseLogicUnit LoadExercisesQuestion()
        {
            return new ExerciseUnit()
            {
                CompleteHandler = NotifyCompleted,
                ErrorHandler    = NotifyError
            };
        }

        private BaseLogicUnit LoadSubmitAnswer()
        {
            // Submission completes independently; it does not enter the ranking step itself.
            return new SubmitAnswerUnit()
            {
                CompleteHandler = NotifyCompleted,
                ErrorHandler    = NotifyError
            };
        }

        private BaseLogicUnit LoadAnswerRank()
        {
            // Ranking is not chained from submission here; whatever enters it lies outside this
            // class, and completion only closes it and reports out.
            return new AnswerRankUnit()
            {
                CompleteHandler = NotifyCompleted,
                ErrorHandler    = NotifyError
            };
        }
    }
}
