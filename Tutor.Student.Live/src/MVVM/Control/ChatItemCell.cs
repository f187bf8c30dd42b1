/*
 * Draws one chat message as wrapped, colored text inside a custom Shape, where the visible content
 * comes from OnRender rather than from geometry. GenerateFormattedText builds a FormattedText from
 * the ChatItemCellViewModel in DataContext whenever the data context or width changes. It prefixes
 * an indent made of placeholder characters, colors the role text and highlights matching @
 * mentions. OnRender draws the cached text and sets Height from the measured text, so the cell
 * sizes itself to its content. Each placeholder indent string is measured once per indent width
 * and then shared by all cells through a static dictionary.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using Tutor.Foundation.Chat;
using Tutor.Foundation.Convert;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto.Extension;
using Tutor.Foundation.Util;
using Tutor.Logic.Agent;
using Tutor.Logic.Converter;
using Tutor.Logic.RealTimeLog;
using Tutor.Student.MVVM.Convert;

namespace Tutor.Student.MVVM.Control
{
    public class ChatItemCell : Shape
    {
        /// <summary>
        /// Font size and line height used by FormatText for both measuring and drawing.
        /// </summary>
        private static int fontSize = 13;
        private static int lineHeight = 17;
        private const double TextTopMargin = 2;
        private const double TextLeftMargin = 10;
        private static readonly ChatTextIndentConverter ChatTextIndentConverter = new ChatTextIndentConverter();
        private static readonly ChatContentForegroundConverter ChatContentForegroundConverter = new ChatContentForegroundConverter();
        private static readonly SolidColorBrush TeacherForeground = new SolidColorBrush(Color.FromRgb(246, 53, 18));
        private static readonly SolidColorBrush AssistMentorForeground = new SolidColorBrush(Color.FromRgb(255, 116, 0));
        private static readonly SolidColorBrush StudentForeground = new SolidColorBrush(Color.FromRgb(153, 153, 153));
        private static readonly SolidColorBrush SelfForeground = new SolidColorBrush(Color.FromRgb(74, 144, 226));
        private static readonly SolidColorBrush HighLightedForeground = new SolidColorBrush(Color.FromRgb(67, 192, 255));
        /// <summary>
        /// Maps an indent width to the placeholder string that first reaches it when measured. It
        /// is static, so every cell reuses a measurement once it has been made.
        /// </summary>
        private static Dictionary<double, string> textIndentPlaceholderDic = new Dictionary<double, string>();
        /// <summary>
        /// Cached text layout. Its MaxTextWidth is what GenerateFormattedText compares against to
        /// skip rebuilding when the width has not changed.
        /// </summary>
        private FormattedText _formattedText;

        /// <summary>
        /// Returns _geo. Nothing is added to it in this class, so the shape contributes no geometry
        /// and the visible text comes from OnRender.
        /// </summary>
        protected override Geometry DefiningGeometry
        {
            get
            {
                return _geo;
            }
        }

        private Typeface _yaHeiTypeFace = new Typeface("YaHei");
        private GeometryGroup _geo = new GeometryGroup();

        public ChatItemCell()
        {
            TeacherForeground.Freeze();
            AssistMentorForeground.Freeze();
            StudentForeground.Freeze();
            SelfForeground.Freeze();
            SizeChanged += ChatItemCell_SizeChanged;
            DataContextChanged += ChatItemCell_DataContextChanged;
        }

        private void ChatItemCell_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Clearing the cache forces a rebuild even at an unchanged width, because the message
            // content has changed with the new data context.
            _formattedText = null;
            GenerateFormattedText();
        }

        private void ChatItemCell_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Rebuilds only when the width has actually changed. The width check in
            // GenerateFormattedText also absorbs the SizeChanged raised when OnRender sets Height.
            GenerateFormattedText();
        }

        private void GenerateFormattedText()
        {
            var viewModel = DataContext as ChatItemCellViewModel;
            // Layout depends on an explicit Width. While Width is the default NaN or is infinite,
            // the cell has no text.
            if (viewModel == null || double.IsNaN(Width) || double.IsInfinity(Width))
            {
                return;
            }
            // The wrap width leaves 30 units of the cell width unused; for Width 300 the text
            // wraps at 270.
            var actualWidth = Width - 30;

            // Height changes raise SizeChanged too, but an equal wrap width means the existing
            // layout still fits, so nothing is rebuilt.
            if (_formattedText != null && Math.Abs(_formattedText.MaxTextWidth - actualWidth) < double.Epsilon)
            {
                return;
            }

            // The same two values select both the indent and the content brush through the two
            // converters.
            var indentParameters = new object[] { viewModel.StyleVersion, viewModel.Item.Item.StyleType };
            var indent = (double)ChatTextIndentConverter.Convert(indentParameters, null, null, null);
            var roleForeground = GetRoleTextForeground();
            var foreground = (SolidColorBrush)ChatContentForegroundConverter.Convert(indentParameters, null, null, null);
            var fullText = string.Concat(viewModel.Item.RoleText, viewModel.Item.Content);
            var userRole = viewModel.Item.Item.UserRole;
            var otherUserInfo = viewModel.UserInfo;
            var isReplay = viewModel.IsReplay;
            int textIndentLength = 0;

            // A nonzero indent is realized as leading placeholder characters inside the text
            // itself. Only the first line is pushed right, while wrapped lines start at the left
            // edge.
            if (Math.Abs(indent) > double.Epsilon)
            {
                string indentString;
                if (!textIndentPlaceholderDic.ContainsKey(indent))
                {
                    double currentWidth = 0;
                    string horizontalSpace = string.Empty;
                    // Prepends one placeholder at a time and remeasures until the width reaches
                    // the indent, so the result can overshoot by up to one placeholder. For
                    // instance, with placeholders measuring 4 units and an indent of 10, three are
                    // used, giving a width of 12.
                    while (currentWidth < indent)
                    {
                        horizontalSpace = horizontalSpace.Insert(0, StringExtentions.SpacePlaceholder);
                        currentWidth = FormatText(horizontalSpace, Brushes.Black).WidthIncludingTrailingWhitespace;
                    }
                    textIndentPlaceholderDic.Add(indent, horizontalSpace);
                }

                indentString = textIndentPlaceholderDic[indent];
                fullText = fullText.Insert(0, indentString);
                // Recorded so that the role-text coloring below starts after the inserted
                // placeholders.
                textIndentLength = indentString.Length;
            }

            _formattedText = FormatText(fullText, foreground);
            _formattedText.MaxTextWidth = actualWidth;
            _formattedText.Trimming = TextTrimming.None;
            // Recolors only the role-text prefix, which sits right after the indent; the message
            // content keeps the content brush.
            _formattedText.SetForegroundBrush(roleForeground, textIndentLength, viewModel.Item.RoleText.Length);

            // Highlighting applies only outside replay, for messages whose UserRole is 6, and only
            // when the attached user info is a student.
            if (!isReplay && userRole == 6 && otherUserInfo != null && otherUserInfo.UserType == UserType.Student && viewModel.UserInfo.UserType == UserType.Student)
            {
                //高亮聊天记录中的@
                string nick = otherUserInfo.Nickname.FormatUserName(otherUserInfo.Id.ToString());
                // Matches @ followed by either the 所有人 keyword or the escaped nickname, ending at
                // a space or at the end of the text. Matching runs on fullText after the indent
                // was inserted, so match indices line up with the formatted text.
                foreach (Match match in new Regex(string.Format("@(所有人|{0})( |$)", Regex.Escape(nick))).Matches(fullText))
                {
                    _formattedText.SetForegroundBrush(HighLightedForeground, match.Index, match.Length);
                }
            }

            // Requests a new OnRender pass so the rebuilt text is drawn.
            InvalidateVisual();
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            if (_formattedText != null)
            {
                try
                {
                    drawingContext.DrawText(_formattedText, new Point(0, TextTopMargin));
                    // Sizes the cell to its text plus TextLeftMargin of extra height; for text 34
                    // high, the cell becomes 44. The resulting SizeChanged does not rebuild,
                    // because the width is unchanged.
                    Height = _formattedText.Height + TextLeftMargin;
                }
                catch
                {
                    // Logs the text that failed to draw at warning level, then rethrows so the
                    // render exception still propagates.
                    string eventName = "/debug/chatCell/renderException";
                    var eventData = new Dictionary<string, string>();
                    eventData.Add("text", _formattedText.Text);
                    RealTimeLogger.LogEvent(
                        eventName,
                        eventData,
                        level: RealTimeLogLevel.Warn,
                        logger: Logger.CommonLogger
                    );
                    throw;
                }
            }

            base.OnRender(drawingContext);
        }

        private SolidColorBrush GetRoleTextForeground()
        {
            var viewModel = (ChatItemCellViewModel)DataContext;
            int userRole = viewModel.Item.Item.UserRole;
            bool isSelfMessage = viewModel.Item.IsSelfMessage;
            // When the style agent returns a SolidColorBrush for this style, that nickname color
            // overrides the role-based colors below.
            var brush = StyleAgent.GetNickNameColor(viewModel.StyleVersion, viewModel.Item.Item.StyleType) as SolidColorBrush;
            if (brush != null)
            {
                return brush;
            }

            // UserRole is read as a UserType. For students, the viewer's own messages get a
            // separate color. Any unmatched role falls back to the student brush.
            switch ((UserType)userRole)
            {
                case UserType.Teacher:
                    return TeacherForeground;
                case UserType.AssistMentor:
                case UserType.WecomMentor:
                    return AssistMentorForeground;
                case UserType.Student:
                    return isSelfMessage ? SelfForeground : StudentForeground;
                default:
                    return StudentForeground;
            }
        }

        private FormattedText FormatText(string text, SolidColorBrush foreground)
        {
            // Every measurement and every draw share this typeface, size, line height and left
            // alignment, so indent widths measured here match the rendered text.
            return new FormattedText(text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, _yaHeiTypeFace, fontSize, foreground) { LineHeight = lineHeight, TextAlignment = TextAlignment.Left };
        }

    }

    /// <summary>
    /// Data that ChatItemCell reads from its DataContext; cells ignore any other DataContext type.
    /// </summary>
    public class ChatItemCellViewModel
    {
        public ChatMessageItem Item { get; set; }
        public int StyleVersion { get; set; }
        public StudentSummaryVo UserInfo { get; set; }
        public bool IsReplay { get; set; }
    }
}
