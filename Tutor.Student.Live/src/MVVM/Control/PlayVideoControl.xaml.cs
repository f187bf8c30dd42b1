/*
 * Declares a partial control whose code-behind only loads its XAML and exposes three dependency
 * properties: the kind of stream being played, the video's visibility, and an Action to run on a
 * rendered key frame. The file also holds a one-way converter that maps a PlayingType value to an
 * engine StreamType.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Threading;
using Tutor.Foundation.Proto.CommonProto;
using Tutor.Foundation.Util;
using Tutor.Logic;
using TutorEngineAdapter.sylafen;
using Tutor.Logic.ViewModel;

namespace Tutor.Student.MVVM.Control
{
    /// <summary>
    /// PlayVideoControl.xaml 的交互逻辑
    /// </summary>
    public partial class PlayVideoControl
    {
        /// <summary>
        /// The default is Video, which StreamTypeConverter maps to STREAM_DOWNSTREAM.
        /// </summary>
        public static readonly DependencyProperty PlayingTypeProperty = DependencyProperty.Register("PlayingType", typeof(Foundation.Proto.CommonProto.PlayingType), typeof(PlayVideoControl), new PropertyMetadata(Foundation.Proto.CommonProto.PlayingType.Video));
        public Foundation.Proto.CommonProto.PlayingType PlayingType
        {
            get => (Foundation.Proto.CommonProto.PlayingType)GetValue(PlayingTypeProperty);
            set => SetValue(PlayingTypeProperty, value);
        }

        public static readonly DependencyProperty VideoVisibilityProperty = DependencyProperty.Register("VideoVisibility", typeof(Visibility), typeof(PlayVideoControl), new PropertyMetadata(Visibility.Visible));
        public Visibility VideoVisibility
        {
            get => (Visibility)GetValue(VideoVisibilityProperty);
            set => SetValue(VideoVisibilityProperty, value);
        }

        /// <summary>
        /// Holds a plain Action with a default of null, so reading it before anything is assigned
        /// gives no callback.
        /// </summary>
        public static readonly DependencyProperty OnKeyFrameRenderedProperty = DependencyProperty.Register("OnKeyFrameRendered", typeof(Action), typeof(PlayVideoControl), new PropertyMetadata(null));
        public Action OnKeyFrameRendered
        {
            get => (Action)GetValue(OnKeyFrameRenderedProperty);
            set => SetValue(OnKeyFrameRenderedProperty, value);
        }

        public PlayVideoControl()
        {
            InitializeComponent();
        }
    }

    public class StreamTypeConverter : Foundation.Convert.OneWayValueConverterBase
    {
        /// <summary>
        /// Foreign maps to STREAM_VIDEO. Video and Screen both map to STREAM_DOWNSTREAM. Unknown,
        /// null and any value not listed fall back to STREAM_UPSTREAM.
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null input, for example an unset binding source, gets the same upstream result as
            // Unknown.
            if (value == null)
            {
                return StreamType.STREAM_UPSTREAM;
            }
            // This is a direct unboxing cast, so a boxed value of any type other than PlayingType
            // throws InvalidCastException.
            Foundation.Proto.CommonProto.PlayingType playingType = (Foundation.Proto.CommonProto.PlayingType)value;
            switch (playingType)
            {
                case Foundation.Proto.CommonProto.PlayingType.Unknown:
                    return StreamType.STREAM_UPSTREAM;
                case Foundation.Proto.CommonProto.PlayingType.Video:
                case Foundation.Proto.CommonProto.PlayingType.Screen:
                    return StreamType.STREAM_DOWNSTREAM;
                case Foundation.Proto.CommonProto.PlayingType.Foreign:
                    return StreamType.STREAM_VIDEO;
                default:
                    return StreamType.STREAM_UPSTREAM;
            }
        }
    }
}
