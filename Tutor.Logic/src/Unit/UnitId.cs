/*
 * Undefined is 0, the default of an unset UnitId. The other members are numbered in declaration
 * order, so inserting a member shifts every later value wherever the numbers are stored or
 * compared.
 */
namespace Tutor.Logic.Unit
{
    public enum UnitId
    {
        Undefined,
        LoginUnit,
        EpisodeUnit,
        ServerContentUnit,
        StartClassUnit,
        LiveEngineCreateUnit,
        LiveEngineConnectionUnit,
        KeynoteUnit,
        EpisodeListUnit,
        EpisodeDetailsUnit,
        QuestionDetailsUnit,
        KeynoteCheckSumUnit,
        AllCorrectKeynoteInfoUint,
        RoomServerTestUnit,
        AudioEdgeServerTestUnit,
        VideoEdgeServerTestUnit,
        CompatibleVersionUnit,
        ReplayInfoUnit,
        ReplayEngineCreateUnit,
        ReplayEngineConnectionUnit,
        PincodeUnit,
        QuestionsUnit,
        CommentQualificationUnit,
        ExerciseUnit,
        SubmitAnswerUnit,
        ExerciseReportUnit,
        SubmitVoteUnit,
        GetVoteUnit,
        TeamUnit,
        AnswerRankUnit,
        SubmitLabelUnit
    }
}
