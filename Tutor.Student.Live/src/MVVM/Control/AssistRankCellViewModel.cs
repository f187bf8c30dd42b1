/*
 * Holds the display values for one row of a ranking list: the rank as text and as an image, a
 * name, a score, and whether the row is highlighted. Each property writes its backing field
 * through the base class's Set call, so a view bound to these properties can follow changes.
 */
using System;
using System.Windows;
using Tutor.Logic.ViewModel;
using System.Windows.Media.Imaging;
using Aliyun.OSS;
using System.Windows.Resources;
using Tutor.UI.Control;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Messaging;
using Tutor.Foundation;

namespace Tutor.Student.MVVM.Control
{
    public class AssistRankCellViewModel : TutorViewModelBase
    {
        private bool _shouldHighlight;
        private String _rankText;
        private String _nameText;
        /// <summary>
        /// Both the rank image and the rank text are kept, so a row can show either form.
        /// </summary>
        private BitmapImage _rankImage;
        private String _scoreText;

        public bool ShouldHighlight
        {
            get { return _shouldHighlight; }
            // The property is passed as a lambda rather than a string, so renaming it also renames
            // the name used in the change notification.
            set { Set(() => this.ShouldHighlight, ref _shouldHighlight, value); }
        }

        public String RankText
        {
            get { return _rankText; }
            set { Set(() => this.RankText, ref _rankText, value); }
        }

        public String NameText
        {
            get { return _nameText; }
            set { Set(() => this.NameText, ref _nameText, value); }
        }

        public BitmapImage RankImage
        {
            get { return _rankImage; }
            set { Set(() => this.RankImage, ref _rankImage, value); }
        }

        public String ScoreText
        {
            get { return _scoreText; }
            set { Set(() => this.ScoreText, ref _scoreText, value); }
        }
    }
}
