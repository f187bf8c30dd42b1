/*
 * Wraps one comment-tag record as an observable item whose text, rate and selection state raise
 * change notifications through MvvmLight's Set, starting out unselected.
 */
using Tutor.Foundation.Json;
using GalaSoft.MvvmLight;

namespace Tutor.Student.MVVM.Control
{
    public class CommentTagItem : ViewModelBase
    {
        private string _commentTagItemContent;
        private OptionStatus _selectionStatus;
        private CommentRate _rate;

        /// <summary>
        /// Copies Id, Name and Rate out of the record and keeps the record itself in TagVo, which
        /// GetUserSelectedCommentTags hands back; a null record throws here.
        /// </summary>
        public CommentTagItem(CommentTagItemVo commentTagItemVo)
        {
            TagVo = commentTagItemVo;
            CommentTagItemId = commentTagItemVo.Id;
            CommentTagItemContent = commentTagItemVo.Name;
            Rate = commentTagItemVo.Rate;
            SelectionStatus = OptionStatus.UNSELECTED;
        }

        public CommentTagItemVo TagVo { get; set; }

        public string CommentTagItemContent
        {
            get { return _commentTagItemContent; }
            set { Set(() => CommentTagItemContent, ref _commentTagItemContent, value); }
        }

        /// <summary>
        /// Unlike the Set-backed properties, this and TagVo raise no change notification.
        /// </summary>
        public int CommentTagItemId { get; set; }

        public OptionStatus SelectionStatus
        {
            get { return _selectionStatus; }
            set { Set(() => SelectionStatus, ref _selectionStatus, value); }
        }

        public CommentRate Rate
        {
            get { return _rate; }
            set { Set(() => Rate, ref _rate, value); }
        }
    }
}
