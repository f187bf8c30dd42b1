/*
 * Holds the display data for one row of a mentor ranking: highlight flag, rank text and image,
 * name and score. Each setter goes through the inherited Set with the property expression and its
 * backing field, so no setter writes a field directly.
 */
using System.Windows.Media.Imaging;
using Tutor.Logic.ViewModel;

namespace Tutor.Student.MVVM.Control
{
    public class MentorRankCellViewModel:TutorViewModelBase
    {
        private bool _shouldHighlight;
        public bool ShouldHighlight
        {
            get
            {
                return _shouldHighlight;
            }
            set
            {
                Set(()=> ShouldHighlight, ref _shouldHighlight, value);
            }
        }

        private string _rankText;
        public string RankText
        {
            get
            {
                return _rankText;
            }
            set
            {
                Set(()=> RankText, ref _rankText, value);
            }
        }

        private string _nameText;
        public string NameText
        {
            get
            {
                return _nameText;
            }

            set
            {
                Set(()=> NameText, ref _nameText, value);
            }
        }

        private BitmapImage _rankImage;
        /// <summary>
        /// RankImage and RankText are independent properties; nothing here links them, so a caller
        /// may set either or both.
        /// </summary>
        public BitmapImage RankImage
        {
            get
            {
                return _rankImage;
            }
            set
            {
                Set(()=> RankImage, ref _rankImage, value);
            }
        }

        private string _scoreText;
        public string ScoreText
        {
            get
            {
                return _scoreText;
            }
            set
            {
                Set(()=> ScoreText, ref _scoreText, value);
            }
        }


    }
}
