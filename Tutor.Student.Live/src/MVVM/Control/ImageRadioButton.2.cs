/*
 * A RadioButton that carries an answer status and five image paths as dependency properties for
 * its template to bind. The static constructor registers them and overrides the default style key,
 * so WPF looks up a default style keyed by ImageRadioButton instead of RadioButton's. When
 * NormalImage changes to a string, each of the hover, pressed, correct and wrong paths that is
 * still null is filled with the normal path. Setting only NormalImage therefore gives every state
 * an image.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using Tutor.Foundation.Json;

namespace Tutor.Student.MVVM.Control
{
    public class ImageRadioButton:RadioButton
    {
        public static readonly DependencyProperty StatusProperty;
        public static readonly DependencyProperty NormalImageProperty;
        public static readonly DependencyProperty HoverImageProperty;
        public static readonly DependencyProperty PressedImageProperty;
        public static readonly DependencyProperty AnswerWrongImageProperty;
        public static readonly DependencyProperty AnswerCorrectImageProperty;
        static ImageRadioButton()
        {
            // Status is registered without metadata, so its default is the default value of
            // OptionStatus.
            StatusProperty = DependencyProperty.Register("Status", typeof(OptionStatus), typeof(ImageRadioButton));
            // NormalImage defaults to an empty string while the other paths default to null, which
            // is what the fallback in OnNormalImageChange tests for.
            NormalImageProperty = DependencyProperty.Register("NormalImage", typeof(string), typeof(ImageRadioButton), new FrameworkPropertyMetadata(string.Empty, OnNormalImageChange));
            HoverImageProperty = DependencyProperty.Register("HoverImage", typeof(string), typeof(ImageRadioButton));
            PressedImageProperty = DependencyProperty.Register("PressedImage", typeof(string), typeof(ImageRadioButton));
            AnswerWrongImageProperty = DependencyProperty.Register("AnswerWrongImage", typeof (string), typeof (ImageRadioButton));
            AnswerCorrectImageProperty = DependencyProperty.Register("AnswerCorrectImage", typeof (string), typeof (ImageRadioButton));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ImageRadioButton), new FrameworkPropertyMetadata(typeof(ImageRadioButton)));
        }

        public OptionStatus Status
        {
            get
            {
                return (OptionStatus)this.GetValue(StatusProperty);
            }
            set
            {
                this.SetValue(StatusProperty, value);
            }
        }
        public string NormalImage
        {
            get
            {
                return (string)this.GetValue(NormalImageProperty);
            }
            set
            {
                this.SetValue(NormalImageProperty, value);
            }
        }

        private static void OnNormalImageChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ImageRadioButton obj = (ImageRadioButton)d;
            // Clearing NormalImage to null skips the fallback.
            if (!(e.NewValue is string))
            {
                return;
            }
            // Only null paths are filled. A path that was set earlier is kept, and a path filled
            // from an old NormalImage keeps that old value when NormalImage changes again. A path
            // set after NormalImage overwrites the fallback.
            obj.HoverImage = obj.HoverImage ?? obj.NormalImage;
            obj.PressedImage = obj.PressedImage ?? obj.NormalImage;
            obj.AnswerCorrectImage = obj.AnswerCorrectImage ?? obj.NormalImage;
            obj.AnswerWrongImage = obj.AnswerWrongImage ?? obj.NormalImage;
        }
        public string HoverImage
        {
            get
            {
                return (string)this.GetValue(HoverImageProperty);
            }
            set
            {
                this.SetValue(HoverImageProperty, value);
            }
        }
        public string PressedImage
        {
            get
            {
                return (string)this.GetValue(PressedImageProperty);
            }
            set
            {
                this.SetValue(PressedImageProperty, value);
            }
        }

        public string AnswerWrongImage
        {
            get
            {
                return (string)this.GetValue(AnswerWrongImageProperty);
            }
            set
            {
                this.SetValue(AnswerWrongImageProperty, value);
            }
        }

        public string AnswerCorrectImage
        {
            get
            {
                return (string)this.GetValue(AnswerCorrectImageProperty);
            }
            set
            {
                this.SetValue(AnswerCorrectImageProperty, value);
            }
        }

    }
}
