/*
 * Holds the state behind a comment window: episode and teacher details, the comment text, the
 * overall rating and a tag list per rating. The rating lives in three selected flags, and Rate is
 * derived from them. OnGotCommentTagLists fills the per-rating lists, and
 * OnOverallCommentSelectionChanged clears tag selections and points CurrentCommentTagList at the
 * chosen rating's list, which IsMaximumTagSelected and GetUserSelectedCommentTags read. For
 * submitted tags, OnGotSubmittedCommentTags instead replaces the current rating's list, so the
 * rating must already be set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using Tutor.Foundation.Convert;
using Tutor.Foundation.Json;
using Tutor.Foundation.Util;
using Tutor.Foundation.Util.Extension;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic.Model;

namespace Tutor.Student.MVVM.Control
{
    public class CommentWindowDataModel : BaseModel
    {
        /// <summary>
        /// Rate's getter works from the three flags, not this field; the field only gives Set in
        /// the setter something to compare against.
        /// </summary>
        private CommentRate _rate;
        private string _episodeTitle;
        private string _durationString;
        private string _teacherAvatar;
        private string _teacherName;
        private string _comment;
        private DateTime _createdTime;
        private bool _inferiorSelected;
        private bool _mediumSelected;
        private bool _goodSelected;
        private ObservableCollection<CommentTagItem> _goodCommentTagList;
        private ObservableCollection<CommentTagItem> _midCommentTagList;
        private ObservableCollection<CommentTagItem> _inferiorCommentTagList;
        private ObservableCollection<CommentTagItem> _currentCommentTagList;

        public bool SupportTag { get; set; }

        public int EpisodeId { get; set; }

        /// <summary>
        /// Lower-cased enum name, e.g. CommentRate.Good gives "good".
        /// </summary>
        public string RateString
        {
            get { return Rate.ToString().ToLower(); }
        }

        public string DisplayRateString
        {
            get { return Rate.GetEnumDescription();}
        }

        public CommentRate Rate
        {
            // When several flags are true, Inferior wins over Medium and Medium over Good; e.g.
            // GoodSelected and InferiorSelected both true reports Inferior, and no flag set
            // reports Undefined.
            get
            {
                if (InferiorSelected)
                {
                    return CommentRate.Inferior;
                }
                else if (MediumSelected)
                {
                    return CommentRate.Medium;
                }
                else if (GoodSelected)
                {
                    return CommentRate.Good;
                }
                else
                {
                    return CommentRate.Undefined;
                }
            }
            set
            {
                // Each known rating sets its own flag and clears the other two; Undefined or any
                // other value leaves the flags alone, so reading Rate afterwards still returns the
                // earlier rating.
                switch (value)
                {
                    case CommentRate.Good:
                        GoodSelected = true;
                        MediumSelected = InferiorSelected = false;
                        break;
                    case CommentRate.Medium:
                        MediumSelected = true;
                        GoodSelected = InferiorSelected = false;
                        break;
                    case CommentRate.Inferior:
                        InferiorSelected = true;
                        GoodSelected = MediumSelected = false;
                        break;
                }
                // Set raises Rate only when the value differs from _rate, but the two derived
                // strings are always raised.
                Set(() => Rate, ref _rate, value);
                RaisePropertyChanged("RateString");
                RaisePropertyChanged("DisplayRateString");
            }
        }

        public string EpisodeTitle
        {
            get { return _episodeTitle; }
            set { Set(() => EpisodeTitle, ref _episodeTitle, value); }
        }

        public string DurationString
        {
            get { return _durationString; }
            set { Set(() => DurationString, ref _durationString, value); }
        }

        public string TeacherAvatar
        {
            get { return _teacherAvatar; }
            set { Set(() => TeacherAvatar, ref _teacherAvatar, value); }
        }

        public string TeacherName
        {
            get { return _teacherName; }
            set { Set(() => TeacherName, ref _teacherName, value); }
        }

        public string Comment
        {
            get { return _comment; }
            set { Set(() => Comment, ref _comment, value); }
        }

        public string CreateTimeString
        {
            get
            {
                DateTime now = DateTime.Today;
                DateTime commentTime = CreatedTime;
                // A CreatedTime failing TimeManager.IsLaterThanUnixEpoch shows no time text at
                // all.
                if (!TimeManager.IsLaterThanUnixEpoch(commentTime))
                {
                    return string.Empty;
                }

                int offset = DateUtil.DaysOffset(now, commentTime.Date);
                // Caps the day count, so an offset of 1200 displays as 999.
                if (offset > 999)
                {
                    offset = 999;
                }

                // Offsets 0 and 1 get a day label followed by the comment's 24-hour clock time;
                // larger offsets show only the number of days.
                if (offset == 0)
                {
                    return string.Format("今天 {0}", DateUtil.ShortTimeStringIn24(commentTime));
                }

                if (offset == 1)
                {
                    return string.Format("昨天 {0}", DateUtil.ShortTimeStringIn24(commentTime));
                }

                return string.Format("{0}天前", offset);
            }
        }

        public DateTime CreatedTime
        {
            get { return _createdTime; }
            set
            {
                Set(() => CreatedTime, ref _createdTime, value);
                // CreateTimeString has no backing field, so bindings re-read it only because it is
                // raised here.
                RaisePropertyChanged("CreateTimeString");
            }
        }

        /// <summary>
        /// The three flags are the real rating state; setting one directly raises only its own
        /// notification, not Rate's, which is why the selection-change and submitted-tag methods
        /// raise Rate themselves.
        /// </summary>
        public bool InferiorSelected
        {
            get { return _inferiorSelected; }
            set { Set(() => InferiorSelected, ref _inferiorSelected, value); }
        }

        public bool MediumSelected
        {
            get { return _mediumSelected; }
            set { Set(() => MediumSelected, ref _mediumSelected, value); }
        }

        public bool GoodSelected
        {
            get { return _goodSelected; }
            set { Set(() => GoodSelected, ref _goodSelected, value); }
        }

        /// <summary>
        /// Builds fresh per-rating lists, copying each group's Rate onto its tag records so each
        /// CommentTagItem carries it. Null input is logged and keeps the old lists, and tags in a
        /// group of any other rate are logged and dropped. CurrentCommentTagList still points at
        /// the old list until OnOverallCommentSelectionChanged runs.
        /// </summary>
        public void OnGotCommentTagLists(List<CommentTagGroupVo> tagGroups)
        {
            if (tagGroups == null)
            {
                CommonLogger.Error("Got empty comment tag list.");
                return;
            }

            _goodCommentTagList = new ObservableCollection<CommentTagItem>();
            _midCommentTagList = new ObservableCollection<CommentTagItem>();
            _inferiorCommentTagList = new ObservableCollection<CommentTagItem>();

            foreach (var commentTagGroupVo in tagGroups)
            {
                CommentRate rate = commentTagGroupVo.Rate;
                foreach (var commentTagItemVo in commentTagGroupVo.CommentTags)
                {
                    commentTagItemVo.Rate = rate;

                    CommentTagItem commentTagItem = new CommentTagItem(commentTagItemVo);
                    switch (rate)
                    {
                        case CommentRate.Good:
                            _goodCommentTagList.Add(commentTagItem);
                            break;

                        case CommentRate.Medium:
                            _midCommentTagList.Add(commentTagItem);
                            break;

                        case CommentRate.Inferior:
                            _inferiorCommentTagList.Add(commentTagItem);
                            break;

                        default:
                            CommonLogger.Error("Got unexpected comment tag type.");
                            break;
                    }

                }
            }

            CommonLogger.Info("Comment tag list loaded.");
        }

        /// <summary>
        /// Clearing every list first keeps tags picked under a previous rating from being carried
        /// over when the rating changes.
        /// </summary>
        public void OnOverallCommentSelectionChanged()
        {
            ResetSelections();

            if (GoodSelected)
            {
                CurrentCommentTagList = _goodCommentTagList;
            }
            else if (MediumSelected)
            {
                CurrentCommentTagList = _midCommentTagList;
            }
            else
            {
                // Reached both for Inferior and when no flag is set, so with no rating chosen the
                // inferior list is shown.
                CurrentCommentTagList = _inferiorCommentTagList;
            }

            // Raising CurrentCommentTagList again also covers reassigning the same list, which Set
            // does not report.
            RaisePropertyChanged("Rate");
            RaisePropertyChanged("CurrentCommentTagList");
        }

        /// <summary>
        /// CurrentCommentTagList must already be set, because iterating a null list throws; e.g.
        /// two selected tags return false and three return true.
        /// </summary>
        public bool IsMaximumTagSelected()
        {
            int selectedTagCount = 0;
            foreach (var commentTagItem in CurrentCommentTagList)
            {
                if (commentTagItem.SelectionStatus == OptionStatus.SELECTED)
                {
                    selectedTagCount++;
                }
            }

            if (selectedTagCount >= 3)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns null when no list is current, an empty list when nothing is selected, and
        /// otherwise the original records of the selected tags in list order.
        /// </summary>
        public List<CommentTagItemVo> GetUserSelectedCommentTags()
        {
            if (CurrentCommentTagList == null)
            {
                return null;
            }

            List<CommentTagItemVo> vos = new List<CommentTagItemVo>();
            foreach (CommentTagItem commentTagItem in CurrentCommentTagList)
            {
                if (commentTagItem.SelectionStatus == OptionStatus.SELECTED)
                {
                    vos.Add(commentTagItem.TagVo);
                }
            }

            return vos;
        }

        /// <summary>
        /// Rate, read from the flags, picks which rating's list to replace; the new list becomes
        /// both that rating's list and the current one. Null input changes nothing, and an
        /// Undefined rating only logs.
        /// </summary>
        public void OnGotSubmittedCommentTags(List<CommentTagItemVo> tagsList)
        {
            if (tagsList == null)
            {
                return;
            }

            ObservableCollection<CommentTagItem> list = new ObservableCollection<CommentTagItem>();
            switch (Rate)
            {
                case CommentRate.Good:
                    GoodSelected = true;
                    CurrentCommentTagList = _goodCommentTagList = list;
                    break;

                case CommentRate.Medium:
                    MediumSelected = true;
                    CurrentCommentTagList = _midCommentTagList = list;
                    break;

                case CommentRate.Inferior:
                    InferiorSelected = true;
                    CurrentCommentTagList = _inferiorCommentTagList = list;
                    break;

                default:
                    CommonLogger.Error("Got unexpected comment tags(submitted).");
                    return;
            }

            // Each submitted record becomes an unselected item, and no rate is copied onto these
            // records.
            foreach (CommentTagItemVo vo in tagsList)
            {
                CurrentCommentTagList.Add(new CommentTagItem(vo));
            }

            RaisePropertyChanged("Rate");
            RaisePropertyChanged("CurrentCommentTagList");
        }

        public ObservableCollection<CommentTagItem> CurrentCommentTagList
        {
            get { return _currentCommentTagList; }
            set { Set(() => CurrentCommentTagList, ref _currentCommentTagList, value); }
        }

        public void ResetSelections()
        {
            ResetCommentTagSelection(_goodCommentTagList);
            ResetCommentTagSelection(_midCommentTagList);
            ResetCommentTagSelection(_inferiorCommentTagList);
        }

        private void ResetCommentTagSelection(ObservableCollection<CommentTagItem> list)
        {
            if (list == null)
            {
                return;
            }

            foreach (CommentTagItem commentTagItem in list)
            {
                commentTagItem.SelectionStatus = OptionStatus.UNSELECTED;
            }
        }
    }
}
