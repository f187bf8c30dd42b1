/*
 * Wraps one agenda entry for display in the episode list. The constructor checks the agenda's
 * runtime type against four agenda classes and copies the matching fields through the Set methods.
 * The read-only properties then derive layout from these fields and from StudentAgendaItem.Phase:
 * button visibility, label margin, icon, grid column and span, and text colour. Several derived
 * properties depend on each other, for example the label column and the foreground both depend on
 * TimeLabelIconVisibility.
 */
using GalaSoft.MvvmLight.Ioc;
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Tutor.Foundation.Json;
using Tutor.Foundation.Util;
using Color = System.Windows.Media.Color;
using SolidColorBrush = System.Windows.Media.SolidColorBrush;

namespace Tutor.Student.MVVM.Model {
    public class EpisodeListItem {
        private const string SmallIconImgUri = "pack://application:,,,/Tutor.Student.Live;component/Resource/Image/small.testing.png";
        private const string LessonIconImgUri = "pack://application:,,,/Tutor.Student.Live;component/Resource/Image/room.available.png";

        public EpisodeCategory Category { get; set; }
        public TeacherVo Teacher { get; set; }
        public string TutorialPhase { get; set; }
        public bool WithHomework { get; set; }
        public bool JamParticipated { get; set; }
        public bool UserJamReportCreated { get; set; }
        public bool JamFinished { get; set; }
        /// <summary>
        /// Defaults to true and changes only when an episode agenda type supplies its own value.
        /// </summary>
        public bool ReplayReady { get; set; } = true;

        public LessonVo Lesson { get; set; }
        public StudentAgendaItemVo StudentAgendaItem { get; set; }
        public StudentHomework StudentHomework { get; set; }

        public int JamId { get; set; }
        public Int64 CloseMsAfterStart { get; set; }

        //声音入口
        public bool IsSmallJam
        {
            // SetSmallEntranceProperty sets neither Teacher nor Lesson, so an item filled only
            // from a JamAgendaItemVo counts as a small jam.
            get { return Teacher == null && Lesson == null; }
        }

        //声音入口 加入按钮
        public Visibility JamButtonVisiblity
        {
            get
            {
                // Hidden rather than Collapsed, so the button keeps its layout space. Reading this
                // needs StudentAgendaItem to be set whenever the first two conditions hold.
                if (IsSmallJam && !JamParticipated && StudentAgendaItem.Phase == EpisodePhase.Finished)
                    return Visibility.Hidden;
                return Visibility.Visible;
            }
        }

        public Thickness JamLabelMargin
        {
            get
            {
                // When the button is hidden, the label is shifted right by 84.
                if (JamButtonVisiblity == Visibility.Visible)
                    return new Thickness(0, 0, 0, 0);
                else
                    return new Thickness(84, 0, 0, 0);
            }
        }

        public BitmapImage TimeLabelIcon
        {
            get
            {
                if (IsSmallJam)
                {
                    // A new BitmapImage is created from the packed resource on every read.
                    return new BitmapImage(new Uri(SmallIconImgUri));
                }
                else
                {
                    return new BitmapImage(new Uri(LessonIconImgUri));
                }
            }
        }

        public Visibility TimeLabelIconVisibility
        {
            get
            {
                // Needs a non-null StudentAgendaItem, which the parameterless constructor leaves
                // unset.
                if (StudentAgendaItem.Phase == EpisodePhase.RoomAvailable)
                {
                    return Visibility.Visible;
                }
                else if (IsSmallJam && StudentAgendaItem.Phase == EpisodePhase.TicketStart)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        public int TimeLabelColumn
        {
            get
            {
                // With the icon shown, the label sits in column 1 next to it. Otherwise it starts
                // at column 0 and spans both columns, as set by TimeLabelColumnSpan.
                if (TimeLabelIconVisibility == Visibility.Visible) return 1;
                return 0;
            }
        }

        public int TimeLabelColumnSpan
        {
            get
            {
                if (TimeLabelIconVisibility == Visibility.Visible) return 1;
                return 2;
            }
        }

        public SolidColorBrush TimeLabelForeground
        {
            get
            {
                // Orange only for a small jam that is showing its icon. Every other case gets
                // gray.
                if (IsSmallJam && TimeLabelIconVisibility == Visibility.Visible)
                    return new SolidColorBrush(Color.FromRgb(255, 116, 0));
                else
                    return new SolidColorBrush(Color.FromRgb(102, 102, 102));
            }
        }

        /// <summary>
        /// Marks this as the constructor for the MvvmLight SimpleIoc container to use.
        /// </summary>
        [PreferredConstructor]
        public EpisodeListItem(StudentAgendaItemVo agenda) {
            StudentAgendaItem = agenda;
            // The four type checks are independent. An agenda that matches more than one gets
            // every matching setter in this order, and later setters overwrite shared fields such
            // as JamParticipated or Category.
            var jamAgenda = agenda as LessonJamAgendaItemVo;
            if (jamAgenda != null)
                SetJamProperty(jamAgenda);
            var smallEntranceAgenda = agenda as JamAgendaItemVo;
            if (smallEntranceAgenda != null)
                SetSmallEntranceProperty(smallEntranceAgenda);
            var lessonEpisodeAgenda = agenda as LessonEpisodeAgendaItemVo;
            if (lessonEpisodeAgenda != null)
                SetLessonEpisodeProperty(lessonEpisodeAgenda);
            var episodeAgenda = agenda as EpisodeAgendaItemVo;
            if (episodeAgenda != null)
                SetEpisodeProperty(episodeAgenda);
        }

        public EpisodeListItem() { }

        public void SetJamProperty(LessonJamAgendaItemVo jam) {
            Lesson = jam.Lesson;
            JamParticipated = jam.JamParticipated;
            UserJamReportCreated = jam.UserJamReportCreated;
            // JamFinished is computed once at construction, from the current UTC milliseconds
            // against EndTime, and is not refreshed afterwards.
            JamFinished = TimeManager.UtcNowMillisecond > TimeManager.ToUnixMillisecond(jam.EndTime);
        }

        public void SetSmallEntranceProperty(JamAgendaItemVo jam) {
            JamId = jam.Id;
            JamParticipated = jam.JamParticipated;
            UserJamReportCreated = jam.UserJamReportCreated;
            CloseMsAfterStart = jam.CloseMsAfterStart;
        }

        public void SetEpisodeProperty(EpisodeAgendaItemVo episode) {
            Category = episode.Category;
            Teacher = episode.TeacherVo;
            ReplayReady = episode.ReplayReady;
            TutorialPhase = episode.TutorialPhase;
            WithHomework = episode.WithHomework;
            StudentHomework = episode.StudentHomework;
        }

        public void SetLessonEpisodeProperty(LessonEpisodeAgendaItemVo episode) {
            Category = episode.Category;
            Teacher = episode.TeacherVo;
            ReplayReady = episode.ReplayReady;
            TutorialPhase = episode.TutorialPhase;
            WithHomework = episode.WithHomework;
            StudentHomework = episode.StudentHomework;
            // This sets the same fields as SetEpisodeProperty, plus Lesson.
            Lesson = episode.Lesson;
        }
    }
}
