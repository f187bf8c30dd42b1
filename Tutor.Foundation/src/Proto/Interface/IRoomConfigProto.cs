/*
 * Room-wide settings: full-attendance and sign-in config plus global widget configs. Both the
 * student and teacher entry replies carry it.
 */
using System.Collections.Generic;
using Tutor.Foundation.Proto.CommonProto;

namespace Tutor.Foundation.Proto.Interface
{
    public interface IRoomConfigProto
    {
        FullAttendanceConfigProto FullAttendanceConfig { get; }
        SignInConfigProto SignInConfig { get; }
        List<WidgetConfigProto> GlobalWidgetConfig { get; }
    }
}
