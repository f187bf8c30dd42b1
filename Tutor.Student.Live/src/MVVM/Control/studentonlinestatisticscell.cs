/*
 * Holds the pieces of one student's online-statistics row. A static class builds fixed sample
 * data, and the cell control flashes its background twice whenever its model's
 * IsJumpedFromNotification turns true, then sets the flag back to false. Timeline segment models
 * pick one of three shared frozen brushes by online status. Question models pick a shared frozen
 * image by answer status. A converter turns a ratio into a left margin on the 240-wide timeline,
 * so the timeline models and the converter share TotalLength.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Tutor.Student.MVVM.Control
{
    using Foundation.Json;
    using UserControl = System.Windows.Controls.UserControl;
    using System.Windows.Media.Imaging;
    using System.ComponentModel;
    using Foundation.Convert;
    using Foundation.Util;
    using Foundation.Util.Extension;

    public static class StudentOnlineStatisticsDesign
    {
        /// <summary>
        /// Builds the sample once, on first access to ViewModel. Three contiguous segments (0+40,
        /// 40+60, 100+80) fill 180 of the 240 timeline units. Stage markers sit at 100 and 150.
        /// Quiz items come in runs split by Unknown entries, which ShowSeparator turns into
        /// separators. Partial entries carry score strings.
        /// </summary>
        static StudentOnlineStatisticsDesign()
        {
            var viewModel = new StudentOnlineStatisticsDataModel()
            {
                Nickname = "张小华",
                CurrentUserAppType = UserAppType.Pc,
                OverDue = true
            };

            viewModel.Timeline.Add(new StudentOnlineTimelineModel(0, 40, StudentOnlineStatus.Online));
            viewModel.Timeline.Add(new StudentOnlineTimelineModel(40, 60, StudentOnlineStatus.BackgroundOnline));
            viewModel.Timeline.Add(new StudentOnlineTimelineModel(100, 80, StudentOnlineStatus.Offline));

            viewModel.Stage.Add(new StageTimelineModel(100));
            viewModel.Stage.Add(new StageTimelineModel(150));

            viewModel.Quiz.Add(new QuestionTimelineModel(QuestionStatus.Correct, null));
            viewModel.Quiz.Add(new QuestionTimelineModel(QuestionStatus.Incorrect, null));
            viewModel.Quiz.Add(new QuestionTimelineModel(QuestionStatus.Incorrect, null));
            viewModel.Quiz.Add(new QuestionTimelineModel(QuestionStatus.Unknown, null));

            viewModel.Quiz.Add(new QuestionTimelineModel(QuestionStatus.Correct, null));
            viewModel.Quiz.Add(new QuestionTimelineModel(QuestionStatus.NotSubmitted, null));
            viewModel.Quiz.Add(new QuestionTimelineModel(QuestionStatus.Incorrect, null));
            viewModel.Quiz.Add(new QuestionTimelineModel(QuestionStatus.Unknown, null));

            viewModel.Quiz.Add(new QuestionTimelineModel(QuestionStatus.Correct, null));
            viewModel.Quiz.Add(new QuestionTimelineModel(QuestionStatus.NotSubmitted, null));
            viewModel.Quiz.Add(new QuestionTimelineModel(QuestionStatus.NotSubmitted, null));
            viewModel.Quiz.Add(new QuestionTimelineModel(QuestionStatus.Unknown, null));

            viewModel.Quiz.Add(new QuestionTimelineModel(QuestionStatus.Partial, "1"));
            viewModel.Quiz.Add(new QuestionTimelineModel(QuestionStatus.Partial, "2"));
            viewModel.Quiz.Add(new QuestionTimelineModel(QuestionStatus.Partial, "3"));
            viewModel.Quiz.Add(new QuestionTimelineModel(QuestionStatus.Unknown, null));

            viewModel.Quiz.Add(new QuestionTimelineModel(QuestionStatus.Correct, null));
            viewModel.Quiz.Add(new QuestionTimelineModel(QuestionStatus.NotSubmitted, null));
            viewModel.Quiz.Add(new QuestionTimelineModel(QuestionStatus.NotSubmitted, null));

            ViewModel = viewModel;
        }

        public static StudentOnlineStatisticsDataModel ViewModel { get; }
    }

    public partial class StudentOnlineStatisticsCell : UserControl
    {
        private static readonly Color OriginalBackgroundColor = Colors.White;
        /// <summary>
        /// The alpha is 13 of 255, about 5% opacity, so the flash is a faint tint over white.
        /// </summary>
        private static readonly Color FlashColor = Color.FromArgb(13, 255, 116, 0);

        public StudentOnlineStatisticsCell()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs for every DataContext swap.
        /// </summary>
        private void StudentOnlineStatisticsCell_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Unsubscribing from the old model stops a model that no longer belongs to this cell
            // from triggering a flash here.
            var oldDataContext = e.OldValue as StudentOnlineStatisticsDataModel;
            if (oldDataContext != null)
                oldDataContext.PropertyChanged -= DataContextOnPropertyChanged;

            var dataContext = DataContext as StudentOnlineStatisticsDataModel;
            if (dataContext == null)
                return;

            // A model that arrives with the flag already set flashes at once, because no
            // PropertyChanged will follow for a value that is already true.
            if (dataContext.IsJumpedFromNotification)
            {
                FlashBackground();
            }

            dataContext.PropertyChanged += DataContextOnPropertyChanged;
        }

        private void DataContextOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only this property matters. The handler reads the current DataContext again instead
            // of using sender, and it flashes only on true, so the reset to false in
            // ColorAnimation_Completed does not restart the animation.
            if (e.PropertyName.Equals("IsJumpedFromNotification"))
            {
                var dataContext = DataContext as StudentOnlineStatisticsDataModel;
                if (dataContext == null)
                    return;
                if (dataContext.IsJumpedFromNotification)
                {
                    FlashBackground();
                }
            }
        }

        private void FlashBackground()
        {
            // Discrete key frames jump without fading: tint at 0.5 s, white at 1 s, tint at 1.5 s
            // and white at 2 s. This gives two blinks that end on the original colour.
            var animation = new ColorAnimationUsingKeyFrames();
            animation.KeyFrames.Add(new DiscreteColorKeyFrame(FlashColor, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.5))));
            animation.KeyFrames.Add(new DiscreteColorKeyFrame(OriginalBackgroundColor, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(1))));
            animation.KeyFrames.Add(new DiscreteColorKeyFrame(FlashColor, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(1.5))));
            animation.KeyFrames.Add(new DiscreteColorKeyFrame(OriginalBackgroundColor, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(2))));

            // The target is resolved by name, so the control's markup must contain an element
            // named CellRoot whose Background is a SolidColorBrush. Otherwise the property path
            // cannot be animated.
            Storyboard.SetTargetName(animation, nameof(CellRoot));
            Storyboard.SetTargetProperty(animation, new PropertyPath("(Panel.Background).(SolidColorBrush.Color)"));
            
            // Completion clears the flag, so the next time it turns true it raises a change again
            // and flashes again.
            animation.Completed += ColorAnimation_Completed;

            var storyboard = new Storyboard();
            storyboard.Children.Add(animation);
            // Begin(this) looks up CellRoot in this control's name scope.
            storyboard.Begin(this);
        }

        private void ColorAnimation_Completed(object sender, EventArgs e)
        {
            // If the DataContext has changed by the time the animation ends, the flag is cleared
            // on the new model, not the one that started the flash.
            var dataContext = DataContext as StudentOnlineStatisticsDataModel;
            if (dataContext == null)
                return;

            dataContext.IsJumpedFromNotification = false;
        }
    }

    /// <summary>
    /// A single bar of the online timeline. X and Length are in the same units as TotalLength
    /// (240), and the tooltip combines the status description, the rounded duration and the
    /// start~end times in 24-hour form.
    /// </summary>
    public class StudentOnlineTimelineModel
    {
        private static readonly Brush OnlineColor;
        private static readonly Brush OfflineColor;
        private static readonly Brush BackgroundOnlineColor;

        public static double TotalLength { get; } = 240;
        public static double Height { get; } = 13;

        public double Length { get; }
        public Brush Fill { get; }

        public double X { get; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }

        public string TooltipText => $"{OnlineStatus.GetEnumDescription()}{TimeLength()}";
        public string TooltipTime => $"{DateUtil.ShortTimeStringIn24(StartTime)}~{DateUtil.ShortTimeStringIn24(EndTime)}";
        public StudentOnlineStatus OnlineStatus { get; }

        public bool InRoom => OnlineStatus == StudentOnlineStatus.Online;

        /// <summary>
        /// The brushes are built once and frozen, so every segment shares the same instances and
        /// they can be used from any thread.
        /// </summary>
        static StudentOnlineTimelineModel()
        {
            OnlineColor = new SolidColorBrush(Color.FromRgb(133, 187, 142));
            OnlineColor.Freeze();

            OfflineColor = new SolidColorBrush(Color.FromRgb(213, 67, 80));
            OfflineColor.Freeze();

            // The hatch tile is a 1-wide line in the base yellow next to a 2-wide line in a
            // lighter yellow, in a 3 by 100 viewport. The tile is mirrored with FlipXY and rotated
            // 45 degrees to draw diagonal stripes.
            var drawingGroup = new DrawingGroup();
            var backgroundBrush = new SolidColorBrush(Color.FromRgb(243, 206, 76));
            var background = new GeometryDrawing(backgroundBrush, new Pen(backgroundBrush, 1), new LineGeometry(new Point(0, 0), new Point(0, 100)));
            var darkBrush = new SolidColorBrush(Color.FromRgb(247, 222, 139));
            var dark = new GeometryDrawing(backgroundBrush, new Pen(darkBrush, 2), new LineGeometry(new Point(1, 0), new Point(1, 100)));

            drawingGroup.Children.Add(background);
            drawingGroup.Children.Add(dark);

            var diagonalHatched = new DrawingBrush
            {
                Drawing = drawingGroup,
                TileMode = TileMode.FlipXY,
                Transform = new RotateTransform(45),
                ViewportUnits = BrushMappingMode.Absolute,
                Viewport = new Rect(new Point(0, 0), new Point(3, 100)),
            };

            BackgroundOnlineColor = diagonalHatched;
            BackgroundOnlineColor.Freeze();
        }

        public StudentOnlineTimelineModel(double x, double length, StudentOnlineStatus status)
        {
            X = x;
            Length = length;
            OnlineStatus = status;

            // A status other than these three leaves Fill null, and that segment is drawn with no
            // fill.
            switch (status)
            {
                case StudentOnlineStatus.Online:
                    Fill = OnlineColor;
                    break;
                case StudentOnlineStatus.BackgroundOnline:
                    Fill = BackgroundOnlineColor;
                    break;
                case StudentOnlineStatus.Offline:
                    Fill = OfflineColor; 
                    break;
            }
        }

        /// <summary>
        /// Measures EndTime minus StartTime. Both default to DateTime.MinValue until set.
        /// </summary>
        private string TimeLength()
        {
            var length = (EndTime - StartTime).TotalMinutes;
            // Under one minute gives a fixed text. Otherwise the minutes are rounded half away
            // from zero and followed by a unit suffix, so 2.5 minutes shows 3 and 2.4 shows 2.
            return length < 1 ? "不到1分钟" : $"{(int)Math.Round(length, MidpointRounding.AwayFromZero)}分钟";
        }
    }

    public class StageTimelineModel
    {
        public double X { get; }

        public StageTimelineModel(double x)
        {
            X = x;
        }
    }

    /// <summary>
    /// A single quiz mark on the timeline. Unknown items act only as separators, and Partial items
    /// show their score text instead of an image.
    /// </summary>
    public class QuestionTimelineModel
    {
        private static readonly BitmapImage CorrectImage;
        private static readonly BitmapImage IncorrectImage;
        private static readonly BitmapImage NotSubmitImage;

        public QuestionStatus Status { get; }

        public BitmapImage DisplayImage { get; }
        public string StringScoreText { get; }

        public bool ShowSeparator => Status == QuestionStatus.Unknown;
        public bool ShowStringScore => Status == QuestionStatus.Partial;

        /// <summary>
        /// The pack URIs load images compiled into the Tutor.Student.Live assembly. Freezing lets
        /// every question share them.
        /// </summary>
        static QuestionTimelineModel()
        {
            CorrectImage = new BitmapImage(new Uri("pack://application:,,,/Tutor.Student.Live;component/Resource/Image/mentor.timeline.question.correct.png"));
            CorrectImage.Freeze();

            IncorrectImage = new BitmapImage(new Uri("pack://application:,,,/Tutor.Student.Live;component/Resource/Image/mentor.timeline.question.incorrect.png"));
            IncorrectImage.Freeze();

            NotSubmitImage = new BitmapImage(new Uri("pack://application:,,,/Tutor.Student.Live;component/Resource/Image/mentor.timeline.question.notsubmit.png"));
            NotSubmitImage.Freeze();
        }

        public QuestionTimelineModel(QuestionStatus status = QuestionStatus.NotSubmitted, string stringScore = null)
        {
            this.Status = status;
            // A null score becomes an empty string, so bindings never see null text.
            StringScoreText = stringScore ?? string.Empty;

            // Unknown and Partial have no case, so DisplayImage stays null for them.
            switch (status)
            {
                case QuestionStatus.Correct:
                    DisplayImage = CorrectImage;
                    break;
                case QuestionStatus.Incorrect:
                    DisplayImage = IncorrectImage;
                    break;
                case QuestionStatus.NotSubmitted:
                    DisplayImage = NotSubmitImage;
                    break;
            }
        }
    }

    public class MentorToolDividingLinePositionConverter : OneWayValueConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // 1 / (1 / v + 1) equals v / (1 + v), which maps a ratio of before-to-after onto a
            // fraction of the timeline, shifted left by 2. For example, v = 1 gives 0.5 * 240 - 2
            // = 118, and v = 3 gives 0.75 * 240 - 2 = 178. A v of 0 makes 1 / v infinite, so the
            // margin is -2.
            return new Thickness(1 / (1 / (double)value + 1) * StudentOnlineTimelineModel.TotalLength - 2, 0, 0, 0);
        }
    }
}
