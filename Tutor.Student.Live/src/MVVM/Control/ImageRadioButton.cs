/*
 * A radio button that carries image paths for each of its visual states, plus an answer Status,
 * for a template to pick from. Setting NormalImage fills every other state image that is still
 * null with the same path. A caller can therefore give a single image and set only the states that
 * differ.
 */
namespace Tutor.Student.MVVM.Control
{
    using System.Windows;
    using System.Windows.Controls;
    using Foundation.Json;

    public class ImageRadioButton : RadioButton
    {
        /// <summary>
        /// Registered without metadata, so an unset Status reads as the default value of
        /// OptionStatus.
        /// </summary>
        public static readonly DependencyProperty StatusProperty =
            DependencyProperty.Register("Status", typeof(OptionStatus), typeof(ImageRadioButton));

        public static readonly DependencyProperty NormalImageProperty =
            DependencyProperty.Register("NormalImage", typeof(string), typeof(ImageRadioButton),
                new FrameworkPropertyMetadata(string.Empty, OnNormalImageChange));

        /// <summary>
        /// This and the other state images default to null, which is what lets OnNormalImageChange
        /// fill them.
        /// </summary>
        public static readonly DependencyProperty HoverImageProperty =
            DependencyProperty.Register("HoverImage", typeof(string), typeof(ImageRadioButton));

        public static readonly DependencyProperty PressedImageProperty =
            DependencyProperty.Register("PressedImage", typeof(string), typeof(ImageRadioButton));

        public static readonly DependencyProperty AnswerWrongImageProperty =
            DependencyProperty.Register("AnswerWrongImage", typeof(string), typeof(ImageRadioButton));

        public static readonly DependencyProperty AnswerCorrectImageProperty =
            DependencyProperty.Register("AnswerCorrectImage", typeof(string), typeof(ImageRadioButton));

        static ImageRadioButton()
        {
            // Points the default style key at this type, so the theme style keyed by
            // ImageRadioButton supplies the template instead of the RadioButton style.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ImageRadioButton),
                new FrameworkPropertyMetadata(typeof(ImageRadioButton)));
        }

        public OptionStatus Status
        {
            get { return (OptionStatus) GetValue(StatusProperty); }
            set { SetValue(StatusProperty, value); }
        }

        public string NormalImage
        {
            get { return (string) GetValue(NormalImageProperty); }
            set { SetValue(NormalImageProperty, value); }
        }

        private static void OnNormalImageChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var button = (ImageRadioButton) d;
            // 如果赋值不是字符串就不再继续赋值
            if (!(e.NewValue is string))
            {
                return;
            }

            // Only null paths are filled, so order matters. An image set before NormalImage keeps
            // its own value. After a second NormalImage change the copied paths keep the first
            // path: NormalImage a.png and then b.png leaves HoverImage at a.png. A null
            // NormalImage fails the string check above and fills nothing.
            button.HoverImage = button.HoverImage ?? button.NormalImage;
            button.PressedImage = button.PressedImage ?? button.NormalImage;
            button.AnswerCorrectImage = button.AnswerCorrectImage ?? button.NormalImage;
            button.AnswerWrongImage = button.AnswerWrongImage ?? button.NormalImage;
        }

        public string HoverImage
        {
            get { return (string) GetValue(HoverImageProperty); }
            set { SetValue(HoverImageProperty, value); }
        }

        public string PressedImage
        {
            get { return (string) GetValue(PressedImageProperty); }
            set { SetValue(PressedImageProperty, value); }
        }

        public string AnswerWrongImage
        {
            get { return (string) GetValue(AnswerWrongImageProperty); }
            set { SetValue(AnswerWrongImageProperty, value); }
        }

        public string AnswerCorrectImage
        {
            get { return (string) GetValue(AnswerCorrectImageProperty); }
            set { SetValue(AnswerCorrectImageProperty, value); }
        }
    }
}
