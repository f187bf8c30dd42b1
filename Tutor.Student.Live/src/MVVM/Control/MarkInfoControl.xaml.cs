/*
 * Draws and sizes a popup card for a replay mark, with a speech-bubble triangle pointing down from
 * its bottom edge. IsMaximized picks one of two layouts. Its change callback calls
 * UpdateDesignSize, which resets the design size, the triangle size and the margins, fonts and row
 * heights of named XAML elements. DrawPath builds the bordered, shadowed outline from those values
 * and TriangleXPositon, so it has to run after UpdateDesignSize for a new layout to show. Leaving
 * the card or deleting the mark hides it through the ReplayMarkSubViewModel in DataContext and the
 * slider mark in PreSliderMark.
 */
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using GalaSoft.MvvmLight.Ioc;
using static Tutor.Foundation.Util.Logger;
using Tutor.Student.MVVM.Model;
using System.Windows;
using Path = System.Windows.Shapes.Path;
using Tutor.Student.MVVM.SubViewModel;

namespace Tutor.Student.MVVM.Control
{
    public partial class MarkInfoControl
    {         
        /// <summary>
        /// Defaults to true, matching the maximized sizes used as field defaults. The callback runs
        /// only when the value actually changes, so the starting value triggers nothing.
        /// </summary>
        public static readonly DependencyProperty IsMaximizedProperty =
         DependencyProperty.Register("IsMaximized", typeof(bool), typeof(MarkInfoControl),
                                     new FrameworkPropertyMetadata(true, OnInMaximizedChanged));
        public bool IsMaximized
        {
            get { return (bool)GetValue(IsMaximizedProperty); }
            set { SetValue(IsMaximizedProperty, value); }
        }

        /// <summary>
        /// Size of the card body in each layout, without the triangle and the shadow margin.
        /// </summary>
        public const double MaximizedHeight = 328;
        public const double MaximizedWidth = 380;

        public const double NormalHeight = 232;
        public const double NormalWidth = 260;

        /// <summary>
        /// DeleteButton_OnClick and HideMarkInfoTip expect DataContext to be a
        /// ReplayMarkSubViewModel; for any other DataContext this is null.
        /// </summary>
        public ReplayMarkSubViewModel Context => DataContext as ReplayMarkSubViewModel;

        /// <summary>
        /// The slider mark whose details the card shows. HideMarkInfoTip does nothing while it is
        /// null.
        /// </summary>
        public SliderMarkShape PreSliderMark { get; set; }

        public double ControlDesignHeight { get; set; } = MarkInfoControl.MaximizedHeight;
        public double ControlDesignWidth { get; set; } = MarkInfoControl.MaximizedWidth;
        public double ShadowOffset { get; set; } = 14;

        public double TriangleHeight { get; set; } = 12;

        public double TriangleWidth { get; set; } = 24;

        public MarkInfoControl()
        {
            // Sizes the control before the XAML loads, leaving room for the card, the triangle
            // below it and a shadow margin on each side. For example: 328 + 12 + 14 = 354 high,
            // and 380 + 2 × 14 = 408 wide.
            this.Height = ControlDesignHeight + TriangleHeight + ShadowOffset;
            this.Width = ControlDesignWidth + ShadowOffset * 2d; 
            // Starts the triangle centred under the card, at 190 in the maximized layout.
            // UpdateDesignSize does not move it, so after a width change it keeps its old x unless
            // this is set again.
            this.TriangleXPositon = ControlDesignWidth / 2d;
            InitializeComponent();
            // DrawPath runs after InitializeComponent because it fills PathGrid from the XAML.
            this.DrawPath();
        }

        /// <summary>
        /// Only updates the layout values; the outline is not redrawn here.
        /// </summary>
        private static void OnInMaximizedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = (MarkInfoControl)d;
            target.UpdateDesignSize();
        }

        /// <summary>
        /// Each value pairs a maximized choice with a normal one. For example, normal gives a 260 ×
        /// 232 card, a 16 × 8 triangle, smaller margins and fonts, and row heights of 35, 2 and 5.
        /// </summary>
        public void UpdateDesignSize()
        {
            ControlDesignHeight = IsMaximized ? MarkInfoControl.MaximizedHeight : MarkInfoControl.NormalHeight;
            ControlDesignWidth = IsMaximized ? MarkInfoControl.MaximizedWidth : MarkInfoControl.NormalWidth;
            TriangleHeight = IsMaximized ? 12 : 8;
            TriangleWidth = IsMaximized ? 24 : 16;
            this.DeleteButton.Margin = IsMaximized ? new Thickness(0, 12, 30, 0) : new Thickness(0, 5, 20, 0);
            this.NptTextBlock.Margin = IsMaximized ? new Thickness(30, 12, 0, 0) : new Thickness(20, 7, 0, 0);
            this.DeleteButton.TextBlockFontSize = IsMaximized ? 16 : 13;
            this.NptTextBlock.FontSize = IsMaximized ? 15 : 13;
            this.ImageGrid.Margin = IsMaximized ? new Thickness(20, 14, 20, 0) : new Thickness(18,10,18,0);

            this.OperationRow.Height = IsMaximized ? new GridLength(47) : new GridLength(35);
            this.OperationBottomMarginRow.Height = IsMaximized ? new GridLength(12) : new GridLength(2);
            this.BottomRow.Height = IsMaximized ? new GridLength(9) : new GridLength(5);
        }

        public double TriangleXPositon { get; set; }       

        /// <summary>
        /// Rebuilds the outline from scratch. It clears PathGrid, then traces from the top-left
        /// corner down the left side and along the bottom to the triangle's left base, down to its
        /// tip, back up to its right base, on to the bottom-right corner and up to the top-right.
        /// Closing the figure adds the top edge.
        /// </summary>
        public void DrawPath()
        {
            this.PathGrid.Children.Clear();
            Path p = new Path();
            p.Stroke = new SolidColorBrush(Color.FromRgb(204, 204, 204));
            p.Fill = Brushes.White;
            p.StrokeThickness = 1;
            p.VerticalAlignment = VerticalAlignment.Bottom;
            p.HorizontalAlignment = HorizontalAlignment.Left;
            p.UseLayoutRounding = true;
            p.SnapsToDevicePixels = true;

            StreamGeometry streamGeometry = new StreamGeometry();
            streamGeometry.FillRule = FillRule.Nonzero;

            using (StreamGeometryContext streamGeometryContext = streamGeometry.Open())
            {
                streamGeometryContext.BeginFigure(new Point(0, 0), isFilled: true, isClosed: true);
                streamGeometryContext.LineTo(new Point(0, ControlDesignHeight), isStroked: true, isSmoothJoin: false);
                // With maximized values the triangle's base runs from x 178 to x 202, and its tip
                // sits at y 340.
                streamGeometryContext.LineTo(new Point(TriangleXPositon-TriangleWidth/2d, ControlDesignHeight), isStroked: true, isSmoothJoin: false);
                streamGeometryContext.LineTo(new Point(TriangleXPositon, ControlDesignHeight + TriangleHeight), isStroked: true, isSmoothJoin: false);
                streamGeometryContext.LineTo(new Point(TriangleXPositon + TriangleWidth / 2d, ControlDesignHeight), isStroked: true, isSmoothJoin: false);
                streamGeometryContext.LineTo(new Point(ControlDesignWidth, ControlDesignHeight), isStroked: true, isSmoothJoin: false);
                streamGeometryContext.LineTo(new Point(ControlDesignWidth, 0), isStroked: true, isSmoothJoin: false);
            }

            // Frozen once the context is closed, so the finished geometry can no longer be
            // changed.
            streamGeometry.Freeze();
            // Zero depth and zero direction give an even, unshifted shadow on every side. The blur
            // radius reuses ShadowOffset, the margin reserved around the card.
            p.Effect = new DropShadowEffect
            {
                Color = Colors.Black,
                BlurRadius = ShadowOffset,
                Direction = 0,
                ShadowDepth = 0,
                Opacity = 0.14,
                RenderingBias = System.Windows.Media.Effects.RenderingBias.Performance
            };

            p.Data = streamGeometry;
            this.PathGrid.Children.Add(p);
            // Sets the control size from fixed numbers rather than the design properties: 408 ×
            // 378 when maximized and 288 × 266 when normal. The maximized height is taller than
            // the constructor's 354.
            this.Width = IsMaximized ? 380+28 : 260+28;
            this.Height = IsMaximized ? 364 + 14 : 252 + 14;

            // Forces a layout pass at once, so the new size and path apply before the method
            // returns.
            this.UpdateLayout();
        }

        // Hide Mark Info tips
        private void MarkInfoControl_OnMouseLeave(object sender, MouseEventArgs e)
        {
            this.HideMarkInfoTip();
        }

        private void DeleteButton_OnClick(object sender, RoutedEventArgs e)
        {
            // The mark is deleted through the view model first, then the card is hidden.
            Context.DeleteMark();
            this.HideMarkInfoTip();
        }

        public void HideMarkInfoTip()
        {
            // Acts only when a slider mark is set. The mark returns to its normal look and the
            // view model's ShowMarkInfo is cleared.
            if (this.PreSliderMark != null)
            {
                this.PreSliderMark.UpdateToNormalState();
                Context.ShowMarkInfo = false;
            }
        }
    }
}
