/*
 * The student's single-question English quiz (small and large rooms): the options A-D are offered
 * while the quiz is started, and the chosen one is posted once.
 */
using System.Collections.ObjectModel;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.CommonProto;
using Tutor.Foundation.Proto.Interface;
using Tutor.Foundation.Service;
using Tutor.Logic.API;
using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;
using Tutor.Student.Model;
using Tutor.Student.MVVM.Interface;

namespace Tutor.Student.MVVM.SubViewModel
{
    /// <summary>
    /// One answer button of the quiz; Text shows the letter for Value.
    /// </summary>
    public class EnglishQuizOption
    {
        /// <summary>
        /// The option's letter as a character code ('A' = 65).
        /// </summary>
        public int Value { get; set; }

        /// <summary>
        /// Casts the code back to a character, for example Value 66 gives "B".
        /// </summary>
        public string Text => ((char) Value).ToString();
    }

    /// <summary>
    /// State messages start or stop a quiz and build the options. SubmitQuizAnswer posts one answer
    /// per quiz. Reset clears everything for a new room session.
    /// </summary>
    public class StudentSingleEnglishQuizSubViewModel : TutorViewModelBase<IRoomPageModel>, IProtoMessageHandler
    {
        // Four options, A to D.
        private const int OptionCount = 4;

        private readonly IEpisodeService _episodeService;
        private readonly ITeamService _teamService;
        private readonly IReplayProgressAware _replayProgressAware;
        private readonly IKeynoteAware _keynoteAware;

        public StudentSingleEnglishQuizSubViewModel(IEpisodeService episodeService, ITeamService teamService,
            IDataModelProvider<IRoomPageModel> provider, IReplayProgressAware replayProgressAware, IKeynoteAware keynoteAware)
            : base(provider)
        {
            _episodeService = episodeService;
            _teamService = teamService;
            _replayProgressAware = replayProgressAware;
            _keynoteAware = keynoteAware;
        }

        /// <summary>
        /// When true the answer is posted with team id 0; otherwise the team service's team id is
        /// used.
        /// </summary>
        public bool IsSmall { get; set; }

        public ObservableCollection<EnglishQuizOption> Options { get; } = new ObservableCollection<EnglishQuizOption>();

        private long _quizId;

        public long QuizId
        {
            get { return _quizId; }
            set { Set(() => QuizId, ref _quizId, value); }
        }

        private bool _inQuiz;

        public bool InQuiz
        {
            get { return _inQuiz; }
            set { Set(() => InQuiz, ref _inQuiz, value); }
        }

        /// <summary>
        /// Null means no answer yet. It is set before the post and cleared by the post's error
        /// handler, which re-enables answering.
        /// </summary>
        private int? _answerIndex;

        public int? AnswerIndex
        {
            get { return _answerIndex; }
            set { Set(() => AnswerIndex, ref _answerIndex, value); }
        }

        /// <summary>
        /// Small- and large-room state commands share one handler; the cast assumes both protos
        /// implement ISingleQuestionQuizStateProto.
        /// </summary>
        public void OnProtoMessage(ProtoMessage message)
        {
            switch (message.CommandType)
            {
                case CommandType.SmallSingleQuestionQuizState:
                case CommandType.LargeSingleQuestionQuizStateProto:
                    OnQuizState((ISingleQuestionQuizStateProto) message.ProtoTuple.Proto);
                    break;
            }
        }

        private void OnQuizState(ISingleQuestionQuizStateProto proto)
        {
            // A quiz counts as running only when the proto is Available and its status is Started.
            var started = proto.Available && proto.CommonEnglishQuizStatus == CommonEnglishQuizStatus.Started;
            // Only a newly started quiz id resets the answer and rebuilds the options. For
            // example, a started state for quiz 7 after quiz 6 clears AnswerIndex and adds A–D. A
            // repeated started state for 7 keeps the chosen answer.
            if (started && proto.QuizId != QuizId)
            {
                AnswerIndex = null;
                Options.Clear();
                for (var i = 0; i < OptionCount; i++)
                {
                    // 'A' + i is an int, giving 65, 66, 67, 68 for A–D.
                    Options.Add(new EnglishQuizOption { Value = 'A' + i });
                }
            }
            // QuizId is stored even for a stopped state. A later start of that same id therefore
            // does not clear the answer or rebuild the options.
            QuizId = proto.QuizId;
            InQuiz = started;
        }

        public void SubmitQuizAnswer(int answerIndex)
        {
            // Answers are accepted only while a quiz runs, only once per quiz, and never during a
            // replay.
            if (!InQuiz || AnswerIndex != null || _episodeService.IsReplay)
            {
                return;
            }
            // Set before posting, so a second click is ignored while the post is pending. On error
            // the handler below resets it, so the student can choose again.
            AnswerIndex = answerIndex;
            // ?? binds tighter than ?:, so this reads IsSmall ? 0 : (team id or 0). A large room
            // with no team also posts 0.
            var teamId = IsSmall ? 0 : _teamService?.Team?.TeamId ?? 0;
            new SubmitEnglishQuizAnswerApi(_episodeService.EpisodeDetail.Id, teamId, QuizId)
            {
                ErrorHandler = e => AnswerIndex = null
            }.StartPost(new EnglishQuizAnswerParam { Answer = answerIndex });
        }

        public override void Reset()
        {
            // Zeroing QuizId means the next started state with any non-zero id counts as new and
            // rebuilds the options.
            InQuiz = false;
            QuizId = 0;
            AnswerIndex = null;
            base.Reset();
        }
    }
}
