/*
 * Turns a RewardTipVo into bindable values: the hint text, the reward type, and one or two digit
 * images for the score. The images are loaded from pack URIs of the form
 * Resource/Image/Coin/{digit}.png in the Tutor.Student.Live assembly. The second image is shown
 * only when the score has a tens digit.
 */
namespace Tutor.Student.MVVM.Control
{
    using System;
    using System.Windows;
    using System.Windows.Media.Imaging;

    using Tutor.Foundation.Json;
    using Tutor.Logic.ViewModel;

    public class CoinRewardControlViewModel : TutorViewModelBase
    {
        /// <summary>
        /// Marked obsolete as an error, so code cannot call this constructor; it sets fixed sample
        /// values.
        /// </summary>
        [Obsolete("Design Only", true)]
        public CoinRewardControlViewModel()
        {
            this.HintText = "111111";
            this.RewareType = RewardType.Submit;
        }


        public CoinRewardControlViewModel(RewardTipVo vo)
        {
            this.HintText = vo.BeforeScoreText;
            this.RewareType = vo.Type;
            // The score is split into its ones digit (firstDigit) and the rest (secondDigit). For
            // example, 37 gives 7 and 3, while 5 gives 5 and 0, and 0 leaves the second image
            // unset and hidden. The split assumes a score from 0 to 99.
            var score = vo.Score;
            var firstDigit = score % 10;
            this.FirstDigitImage = new BitmapImage(new Uri($"pack://application:,,,/Tutor.Student.Live;component/Resource/Image/Coin/{firstDigit}.png"));
            var secondDigit = score / 10;
            if (secondDigit > 0)
            {
                this.SecondDigitVisibility = Visibility.Visible;
                this.SecondDigitImage = new BitmapImage(new Uri($"pack://application:,,,/Tutor.Student.Live;component/Resource/Image/Coin/{secondDigit}.png"));
            }
        }

        private BitmapImage _firstDigitImage;
        public BitmapImage FirstDigitImage
        {
            get
            {
                return this._firstDigitImage;
            }

            set
            {
                this.Set(() => this.FirstDigitImage, ref this._firstDigitImage, value);
            }
        }

        private BitmapImage _secondDigitImage;
        public BitmapImage SecondDigitImage
        {
            get
            {
                return this._secondDigitImage;
            }

            set
            {
                this.Set(() => this.SecondDigitImage, ref this._secondDigitImage, value);
            }
        }

        /// <summary>
        /// Starts collapsed, so a single-digit score shows only FirstDigitImage.
        /// </summary>
        private Visibility _secondDigitVisibility = Visibility.Collapsed;
        public Visibility SecondDigitVisibility
        {
            get
            {
                return this._secondDigitVisibility;
            }

            set
            {
                this.Set(() => this.SecondDigitVisibility, ref this._secondDigitVisibility, value);
            }
        }

        private string _hintText;
        public string HintText
        {
            get
            {
                return this._hintText;
            }

            set
            {
                this.Set(() => this.HintText, ref this._hintText, value);
            }
        }

        private RewardType _rewareType;
        public RewardType RewareType
        {
            get
            {
                return this._rewareType;
            }

            set
            {
                this.Set(() => this.RewareType, ref this._rewareType, value);
            }
        }

    }
}
