/*
 * Declares which command types the lecture live session handles. The constructor adds them to
 * SupportedCommandTypeSet, inherited from BaseCommandDispatcher. The set mixes requests and
 * responses and covers login and relogin, canvas updates, chat with star, unstar and delete, bans
 * and mute-all, sessions and PPT, answering and evaluation, window bars, mic requests, rewards and
 * votes. Supporting a new command in lecture mode means adding its CommandType here.
 */
using System.Collections.Generic;
using Tutor.Foundation.Proto;

namespace Tutor.Logic.Live
{
    public class LectureCommandDispatcher : BaseCommandDispatcher
    {
        public LectureCommandDispatcher()
        {
            // Being a HashSet, it stores a repeated entry such as ClearAnswerBoardResponse only
            // once.
            HashSet<CommandType> commandTypeHashSet = new HashSet<CommandType>
            {
                CommandType.GoToCrCommandRequest,
                CommandType.CrLoginResponse,
                CommandType.KickedOffResponse,
                CommandType.ClearCanvasResponse,
                CommandType.UpdateCanvasResponse,
                CommandType.EndClassResponse,
                CommandType.UpdateStudentAudioRequest,
                CommandType.UpdateClassOnlineResponse,
                CommandType.ChatMessageSimpleResponse,
                CommandType.BroadcastMessageResponse,
                CommandType.BanResponse,
                CommandType.UnbanResponse,
                CommandType.MuteAllResponse,
                CommandType.UnmuteAllResponse,
                CommandType.StartSessionResponse,
                CommandType.PausePptResponse,
                CommandType.RotateScreenResponse,
                CommandType.EvaluationRequestResponse,
                CommandType.StopSessionResponse,
                CommandType.StartAnswerQuestionResponse,
                CommandType.StopAnswerQuestionResponse,
                CommandType.SubmitAnswerResponse,
                CommandType.ClearAnswerBoardResponse,
                CommandType.AnswerRightResponse,
                CommandType.EvaluationResponseResponse,
                CommandType.GiveStudentPrivilegeResponse,
                CommandType.TakeStudentPrivilegeResponse,
                CommandType.CrLogoutResponse,
                CommandType.StreamTransmittingResponse,
                CommandType.LecOnlineOfflineResponse,
                CommandType.OnlyOneConnectionEstablishedResponse,
                CommandType.WatchNumberResponse,
                CommandType.HostStatusResponse,
                CommandType.CrReloginResponse,
                CommandType.UnstarChatMessageResponse,
                CommandType.StarChatMessageResponse,
                CommandType.DeleteChatMessageResponse,
                CommandType.EvaluationKeynoteShowResponse,
                CommandType.EvaluationKeynoteSubmitRequest,
                CommandType.EvaluationKeynoteHideResponse,
                CommandType.TopWindowBarShowResponse,
                CommandType.TopWindowBarHideResponse,
                CommandType.BottomWindowBarShowResponse,
                CommandType.BottomWindowBarHideResponse,
                CommandType.UpdatePptMirroringOutputResponse,
                CommandType.StartClassResponse,
                CommandType.ClearAnswerBoardResponse,
                CommandType.RewardResponse,
                CommandType.ApplyMicResponse,
                CommandType.CancelMicResponse,
                CommandType.ApproveMicResponse,
                CommandType.CloseMicResponse,
                CommandType.VoteStartResponse,
                CommandType.VoteStopResponse,
                CommandType.VoteResultResponse
            };
            // UnionWith adds to the inherited set rather than replacing it, so any entries already
            // there stay supported.
            SupportedCommandTypeSet.UnionWith(commandTypeHashSet);
        }
    }
}
