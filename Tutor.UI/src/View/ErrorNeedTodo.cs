/* What ErrorCenter tells a room page to do after an error: carry on, reconnect, or go back. */
namespace Tutor.UI.View
{
    public enum ErrorNeedTodo
    {
        Ignore,
        ReConnect,
        Goback
    }
}
