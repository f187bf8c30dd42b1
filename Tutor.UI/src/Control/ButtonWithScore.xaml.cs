/*
 * Draws a round score badge whose lower part is filled up to the ratio of CurrentPoint to
 * TotalPoint, with a Bezier wave along the fill line. SetupView does the work. It picks the inner
 * circle's fill brush, then writes wave and arc coordinates into the named PathFigures and
 * segments from the XAML, whose combined figure the outer Path fills with FontColor. It runs once
 * after InitializeComponent and again on every OnRender, and CurrentPoint, TotalPoint and
 * NumberText are registered with AffectsRender so that changing them triggers a redraw. Setting
 * IsGraded or IsAnswered to false instead assigns brushes to the inner circle and the number
 * directly.
 */
using Tutor.Foundation.Util;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Tutor.UI.Control
{
    /// <summary>
    /// Interaction logic for ButtonWithScore.xaml
    /// </summary>
    public partial class ButtonWithScore : UserControl
    {
        /// <summary>
        /// IsGraded is dependency property key
        /// </summary>
        public static readonly DependencyProperty IsGradedProperty =
            DependencyProperty.Register("IsGraded", typeof(bool), typeof(ButtonWithScore), new FrameworkPropertyMetadata(true, new PropertyChangedCallback(OnIsGradedChanged)));

        /// <summary>
        /// IsAnswered is dependency property key
        /// </summary>
        public static readonly DependencyProperty IsAnsweredProperty =
            DependencyProperty.Register("IsAnswered", typeof(bool), typeof(ButtonWithScore), new FrameworkPropertyMetadata(true, new PropertyChangedCallback(OnIsAnsweredChanged)));

        /// <summary>
        /// NumberText is dependency property key
        /// </summary>
        public static readonly DependencyProperty NumberTextProperty =
            DependencyProperty.Register("NumberText", typeof(string), typeof(ButtonWithScore), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// ScoreFontSize is dependency property key
        /// </summary>
        public static readonly DependencyProperty ScoreFontSizeProperty =
            DependencyProperty.Register("ScoreFontSize", typeof(double), typeof(ButtonWithScore), new PropertyMetadata(17.0));

        /// <summary>
        /// TotalPoint is dependency property key
        /// </summary>
        public static readonly DependencyProperty TotalPointProperty =
            DependencyProperty.Register("TotalPoint", typeof(double), typeof(ButtonWithScore), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// CurrentPoint is dependency property key
        /// </summary>
        public static readonly DependencyProperty CurrentPointProperty =
            DependencyProperty.Register("CurrentPoint", typeof(double), typeof(ButtonWithScore), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// BackColor is dependency property key
        /// </summary>
        public static readonly DependencyProperty BackColorProperty =
            DependencyProperty.Register("BackColor", typeof(Brush), typeof(ButtonWithScore), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(222, 222, 222)).TryFreeze()));

        /// <summary>
        /// FontColor is dependency property key
        /// </summary>
        public static readonly DependencyProperty FontColorProperty =
            DependencyProperty.Register("FontColor", typeof(Brush), typeof(ButtonWithScore), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(40, 196, 145)).TryFreeze()));

        /// <summary>
        /// WrongColor is dependency property key
        /// </summary>
        public static readonly DependencyProperty WrongColorProperty =
            DependencyProperty.Register("WrongColor", typeof(Brush), typeof(ButtonWithScore), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(245, 72, 104)).TryFreeze()));

        /// <summary>
        /// GradedTextColor is dependency property key
        /// </summary>
        public static readonly DependencyProperty GradedTextColorProperty =
            DependencyProperty.Register("GradedTextColor", typeof(Brush), typeof(ButtonWithScore), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(255, 255, 255)).TryFreeze()));

        /// <summary>
        /// UnGradedTextColor is dependency property key
        /// </summary>
        public static readonly DependencyProperty UnGradedTextColorProperty =
            DependencyProperty.Register("UnGradedTextColor", typeof(Brush), typeof(ButtonWithScore), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(0, 0, 0)).TryFreeze()));

        /// <summary>
        /// UnGradedBackground is dependency property key
        /// </summary>
        public static readonly DependencyProperty UnGradedBackgroundProperty =
            DependencyProperty.Register("UnGradedBackground", typeof(Brush), typeof(ButtonWithScore), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(204, 204, 204)).TryFreeze()));

        /// <summary>
        /// OutPathStrokeColor is dependency property key
        /// </summary>
        public static readonly DependencyProperty OutPathStrokeColorProperty =
            DependencyProperty.Register("OutPathStrokeColor", typeof(Brush), typeof(ButtonWithScore), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(255, 255, 255)).TryFreeze()));

        /// <summary>
        /// InnerPathThickness is dependency property key
        /// </summary>
        public static readonly DependencyProperty InnerPathThicknessProperty =
            DependencyProperty.Register("InnerPathThickness", typeof(double), typeof(ButtonWithScore), new PropertyMetadata(0.0));

        /// <summary>
        /// Height of the fill line in the control's coordinates, from 0 at the top of the circle to
        /// Width at its bottom. SetupView writes it and then reads it within the same call.
        /// </summary>
        private double y;

        public ButtonWithScore()
        {
            // InitializeComponent must run first because SetupView writes to InnerPath, WavePath
            // and the segments it creates. With the defaults (IsGraded and IsAnswered true,
            // CurrentPoint 0), this first call paints the inner circle with WrongColor.
            InitializeComponent();
            SetupView();
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            // Recomputing on each render keeps the wave in step with any value change that leads
            // to a redraw.
            SetupView();
        }

        /// <summary>
        /// Gets or sets the start point of Arc
        /// </summary>
        public Point StartPoint
        {
            // StartPoint, Point1, Point2, EndPoint, Size and IsLargeArc are plain auto-properties
            // that keep a copy of what SetupView last pushed into the geometry. Setting them from
            // outside changes nothing on screen.
            get;
            set;
        }

        /// <summary>
        /// This is the first Bezier control point: a quarter of the chord in from the left end and
        /// a quarter-chord above the fill line.
        /// </summary>
        public Point Point1
        {
            get;
            set;
        }
        /// <summary>
        /// This is the second Bezier control point: a quarter of the chord in from the right end
        /// and a quarter-chord below the fill line, which makes the wave S-shaped.
        /// </summary>
        public Point Point2
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the end point of Arc
        /// </summary>
        public Point EndPoint
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the size of Arc
        /// </summary>
        public Size Size
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the value of IsLargeArc
        /// </summary>
        public bool IsLargeArc
        {
            get;
            set;
        }

        private static void OnIsGradedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ButtonWithScore view = d as ButtonWithScore;
            // Only a change to false is acted on. The graded look is drawn by SetupView, which
            // never resets the brushes assigned by SetUnGradedView.
            if ((bool)e.NewValue == false)
            {
                view.SetUnGradedView();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the value of IsGraded
        /// </summary>
        public bool IsGraded
        {
            get => (bool)GetValue(IsGradedProperty);
            set => SetValue(IsGradedProperty, value);
        }

        private static void OnIsAnsweredChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ButtonWithScore view = d as ButtonWithScore;
            // As with IsGraded, only a change to false is acted on, and it swaps in the unanswered
            // brushes at once.
            if ((bool)e.NewValue == false)
            {
                view.SetUnAnsweredView();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the value of IsAnswered
        /// </summary>
        public bool IsAnswered
        {
            get => (bool)GetValue(IsAnsweredProperty);
            set => SetValue(IsAnsweredProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the value of NumberText
        /// </summary>
        public string NumberText
        {
            get => (string)GetValue(NumberTextProperty);
            set => SetValue(NumberTextProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the value of ScoreFontSize
        /// </summary>
        public double ScoreFontSize
        {
            get => (double)GetValue(ScoreFontSizeProperty);
            set => SetValue(ScoreFontSizeProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the value of TotalPoint
        /// </summary>
        public double TotalPoint
        {
            get => (double)GetValue(TotalPointProperty);
            set => SetValue(TotalPointProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the value of CurrentPoint
        /// </summary>
        public double CurrentPoint
        {
            get => (double)GetValue(CurrentPointProperty);
            set => SetValue(CurrentPointProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the value of BackColor
        /// </summary>
        public Brush BackColor
        {
            get => (Brush)GetValue(BackColorProperty);
            set => SetValue(BackColorProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the value of FontColor
        /// </summary>
        public Brush FontColor
        {
            get => (Brush)GetValue(FontColorProperty);
            set => SetValue(FontColorProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the value of WrongColor
        /// </summary>
        public Brush WrongColor
        {
            get => (Brush)GetValue(WrongColorProperty);
            set => SetValue(WrongColorProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the value of GradedTextColor
        /// </summary>
        public Brush GradedTextColor
        {
            get => (Brush)GetValue(GradedTextColorProperty);
            set => SetValue(GradedTextColorProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the value of UnGradedTextColor
        /// </summary>
        public Brush UnGradedTextColor
        {
            get => (Brush)GetValue(UnGradedTextColorProperty);
            set => SetValue(UnGradedTextColorProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the value of UnGradedBackground
        /// </summary>
        public Brush UnGradedBackground
        {
            get => (Brush)GetValue(UnGradedBackgroundProperty);
            set => SetValue(UnGradedBackgroundProperty, value);
        }

        public Brush OutPathStrokeColor
        {
            get => (Brush)GetValue(OutPathStrokeColorProperty);
            set => SetValue(OutPathStrokeColorProperty, value);
        }

        /// <summary>
        /// Bound to the inner ellipse's stroke thickness in XAML until one of the ungraded or
        /// unanswered views assigns a fixed thickness of 1.
        /// </summary>
        public double InnerPathThickness
        {
            get => (double)GetValue(InnerPathThicknessProperty);
            set => SetValue(InnerPathThicknessProperty, value);
        }

        /// <summary>
        /// Get Number variable with Y argument
        /// </summary>
        /// <param name="y">Y</param>
        /// <returns>Number</returns>
        private Tuple<double, double> CalculX(double y)
        {
            // Solves the circle of diameter Width centred at (Width/2, Width/2) for the x values
            // on the horizontal line at height y: (x − W/2)² = W·y − y². For W = 40 and y = 10 the
            // root is √300 ≈ 17.32, giving x ≈ 2.68 and 37.32. The value under the root is
            // negative, and the result NaN, once y leaves 0..Width.
            var sqrtnum = Math.Sqrt(Width * y - y * y);
            var handR1 = 0.5 * Width - sqrtnum;
            var handR2 = sqrtnum + 0.5 * Width;
            return new Tuple<double, double>(handR1, handR2);
        }

        /// <summary>
        /// Main show result 
        /// </summary>
        public void SetupView()
        {
            // All the circle maths uses the Width property, so the badge needs an explicit Width
            // and a height equal to it. Ungraded or unanswered badges skip this block entirely.
            if (IsGraded && IsAnswered)
            {
                // A score of zero only sets WrongColor and leaves the wave and arc geometry as
                // they were.
                if (Math.Abs(CurrentPoint - 0) <= double.Epsilon)
                {
                    InnerPath.Fill = WrongColor;
                }
                else
                {
                    // Full marks fill the inner circle with FontColor, the same brush as the wave.
                    // A partial score shows BackColor above the wave.
                    if (Math.Abs(CurrentPoint - TotalPoint) <= double.Epsilon)
                    {
                        InnerPath.Fill = FontColor;
                    }
                    else
                    {
                        InnerPath.Fill = BackColor;
                    }

                    // This expects TotalPoint above zero and CurrentPoint between 0 and
                    // TotalPoint, so that y stays within 0..Width. Example: Width 40 and 3 of 4
                    // points give num 0.75 and y = 40 − 30 = 10, a fill line a quarter of the way
                    // down.
                    var num = CurrentPoint / TotalPoint;
                    y = Width - (Width * num);

                    var tpNum = CalculX(y);
                    // When the line is above the centre, the filled part is more than half the
                    // circle, so the arc round the bottom must be the large one. For y = 10 and
                    // Width 40 this is true.
                    IsLargeArc = y < 0.5 * Width ? true : false;
                    // This is the chord length at the fill line. In the example it is 37.32 − 2.68
                    // ≈ 34.64, so a quarter-chord is about 8.66.
                    var width = tpNum.Item2 - tpNum.Item1;
                    StartPoint = new Point(tpNum.Item1, y);
                    // Both closed figures start at the chord's left end. With PathGeometry's
                    // default even-odd fill, the wave's lobe below the chord cancels out of the
                    // arc region and its lobe above is added. The filled shape therefore ends
                    // along the wave rather than the straight chord.
                    WavePath.StartPoint = StartPoint;
                    ArcPath.StartPoint = StartPoint;

                    // The control points' heights are clamped to 0..Width. For Width 40 and y = 2
                    // the quarter-chord is about 4.36, so tmpy becomes 0 instead of −2.36.
                    var tmpy = (y - width / 4) < 0 ? 0 : y - width / 4;
                    var tmpy2 = (y + width / 4) > Width ? Width : y + width / 4;
                    // In the example, Point1 is about (11.34, 1.34), Point2 about (28.66, 18.66)
                    // and EndPoint (37.32, 10).
                    Point1 = new Point((tpNum.Item1 + width / 4), tmpy);
                    Point2 = new Point((tpNum.Item2 - width / 4), tmpy2);
                    EndPoint = new Point(tpNum.Item2, y);

                    // A radius of Width/2 matches the circle solved in CalculX, so the arc follows
                    // the badge outline from EndPoint back round the bottom.
                    Size = new Size(Width / 2, Width / 2);
                    WaveSegment.Point1 = Point1;
                    WaveSegment.Point2 = Point2;
                    WaveSegment.Point3 = EndPoint;

                    ArcSegment.Point = EndPoint;
                    ArcSegment.Size = Size;
                    ArcSegment.IsLargeArc = IsLargeArc;
                }
            }
        }

        /// <summary>
        /// Assigning local values here replaces the XAML bindings on the number's Foreground and
        /// the ellipse's StrokeThickness. Later changes to GradedTextColor or InnerPathThickness no
        /// longer reach those elements. The stroke uses the fill brush, so the one-pixel ring
        /// blends in.
        /// </summary>
        private void SetUnGradedView()
        {
            InnerPath.Fill = UnGradedBackground;
            NumberTextBlock.Foreground = GradedTextColor;
            InnerPath.Stroke = UnGradedBackground;
            InnerPath.StrokeThickness = 1;
        }

        private void SetUnAnsweredView()
        {
            // The unanswered look uses GradedTextColor as the circle fill and UnGradedTextColor
            // for the number, so the number shows dark on light with the default colours.
            InnerPath.Fill = GradedTextColor;
            NumberTextBlock.Foreground = UnGradedTextColor;
            // A brush taken from a dependency property may be frozen or shared, so the 0.18
            // opacity is set on a copy, which is frozen once configured.
            var tmpBrush = UnGradedTextColor.Clone();
            tmpBrush.Opacity = 0.18;
            tmpBrush.Freeze();
            InnerPath.Stroke = tmpBrush;
            InnerPath.StrokeThickness = 1;
        }
    }
}
