/*
 * Empty common base class that most message classes here derive from.
 */
namespace Tutor.Logic.Message
{
    public class BaseMessage
    {
        public BaseMessage()
        {

        }
    }
}
