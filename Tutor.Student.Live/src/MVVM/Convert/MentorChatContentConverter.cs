/*
 * Builds a one-paragraph FlowDocument for a chat line from three other converters held as static
 * instances. The paragraph holds a colored name run followed by a colored content run, and its
 * indent comes from ChatTextIndentConverter.
 */
using System;
using System.Globalization;
using System.Windows.Documents;
using System.Windows.Media;
using Tutor.Foundation.Convert;
using Tutor.Logic.Converter;

namespace Tutor.Student.MVVM.Convert
{
    public class MentorChatContentConverter : OneWayMultiValueConverterBase
    {
        private static readonly ChatTextIndentConverter ChatTextIndentConverter = new ChatTextIndentConverter();
        private static readonly ChatRoleForegroundConverter ChatRoleForegroundConverter = new ChatRoleForegroundConverter();
        private static readonly ChatContentForegroundConverter ChatContentForegroundConverter = new ChatContentForegroundConverter();

        private Run GenerateRun(string text, SolidColorBrush foreground)
        {
            var run = new Run(text);
            run.Foreground = foreground;
            return run;
        }

        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var flowDocument = new FlowDocument();
            var paragraph = new Paragraph();

            // values[2] and values[3] feed both the indent and the content color, and the
            // content-color converter reads them as role and color code.
            var actualValues = new[]
            {
                values[2], values[3]
            };
            paragraph.TextIndent = (double) ChatTextIndentConverter.Convert(actualValues, null, null, null);

            var locationRun = new Run();
            // Name text that is missing or not a string becomes empty.
            locationRun.Text = values[4] as string ?? string.Empty;
            // The whole values array goes to ChatRoleForegroundConverter, so values[0] must be a
            // boxed int role and values[1] a boxed bool self flag, while values[2] and values[3]
            // also serve as the nickname-color inputs.
            locationRun.Foreground = (SolidColorBrush)ChatRoleForegroundConverter.Convert(values, null, null, null);
            paragraph.Inlines.Add(locationRun);

            var contentColor = (SolidColorBrush)ChatContentForegroundConverter.Convert(actualValues, null, null, null);
            var text = values[5] as string ?? string.Empty;
            paragraph.Inlines.Add(GenerateRun(text, contentColor));

            flowDocument.FontSize = 13;
            flowDocument.Blocks.Add(paragraph);
            return flowDocument;
        }
    }
}
